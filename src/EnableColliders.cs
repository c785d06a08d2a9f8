/*
 * When the player enters this trigger, arms every listed boss waypoint so each can respond when
 * the boss reaches it.
 */
using UnityEngine;



public class EnableColliders : MonoBehaviour {

    public BossPath[] targetColliders;

    void OnTriggerEnter(Collider collider)
    {
        if (collider.CompareTag("Player"))
        {
            for (int i = 0; i < targetColliders.Length; i++)
            {
                targetColliders[i].Activate();
            }
        }
    }
}
