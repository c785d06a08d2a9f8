/*
 * Whenever an object tagged Player enters this trigger, it passes speedModifier to the linked
 * Grinder.
 */
using UnityEngine;

public class GrinderTrigger : MonoBehaviour {

    public Grinder gGrinder;
    public float speedModifier;

	void OnTriggerEnter(Collider collider)
    {
        if (collider.CompareTag("Player"))
        {
            gGrinder.SetSpeed(speedModifier);
        }
    }
}
