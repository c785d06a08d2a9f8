/*
 * A Player entering this trigger makes every listed collider solid; Reset turns them all back into
 * triggers.
 */
using UnityEngine;

public class ToggleCollision : Enemy {

    public Collider[] colliders;

    void OnTriggerEnter(Collider collider)
    {
        if(collider.CompareTag("Player"))
        {
            foreach (Collider item in colliders)
            {
                item.isTrigger = false;
            }
        }
    }

    public override void Reset()
    {
        foreach (Collider item in colliders)
        {
            item.isTrigger = true;
        }
    }
}
