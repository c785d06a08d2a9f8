using UnityEngine;

public class ActivateBlocker : MonoBehaviour {

    public Collider blockCollider;                                  // Collider of this object
    public Collider otherBlock;                                     // Collider of paired object
	
    void OnTriggerEnter (Collider collider) {

        if (collider.CompareTag ("Player")) {                       // Player passes in while this object is active

            // This trigger turns solid once the player is inside. Nothing in this script turns it
            // back into a trigger.
            blockCollider.isTrigger = false;                        // Make this collider solid - just the trigger, not the whole object

            // Only the paired collider component is switched off, not its GameObject.
            otherBlock.enabled = false;                             // Disable paired object

        }

    }

}
