/*
 * Sets CharMotion.bHead while this trigger overlaps a collider tagged Solid, Wood or Porus.
 */
using UnityEngine;

public class EdgeClimbTrigger : MonoBehaviour {
    public CharMotion cMotion;

    private void OnTriggerEnter(Collider collider) {
        if (collider.CompareTag("Solid") || collider.CompareTag("Wood") || collider.CompareTag("Porus")) {
            cMotion.bHead = true;
        }
    }

    private void OnTriggerStay(Collider collider) {
        if (collider.CompareTag("Solid") || collider.CompareTag("Wood") || collider.CompareTag("Porus")) {
            cMotion.bHead = true;
        }
    }

    private void OnTriggerExit(Collider collider) {
        if (collider.CompareTag("Solid") || collider.CompareTag("Wood") || collider.CompareTag("Porus")) {
            // On leaving such a collider, bHead stays true if anything lies within 1 unit to the
            // right or left of this trigger; it is cleared only when both rays miss.
            if (Physics.Raycast(transform.position, transform.right, 1f)) {
                cMotion.bHead = true;
            } else if (Physics.Raycast(transform.position, -transform.right, 1f)) {
                cMotion.bHead = true;
            } else {
                cMotion.bHead = false;
            }
        }
    }
}
