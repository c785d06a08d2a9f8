/*
 * Plays a step sound when this trigger touches a Solid-tagged collider while
 * CharAttrib.GetBNormal() is true.
 */
using UnityEngine;

public class FootStepHandler : MonoBehaviour {

    private void OnTriggerEnter(Collider collider) {
        if (CharAttrib.cAttrib.GetBNormal() && collider.CompareTag("Solid")) {
            CharAttrib.cAttrib.PlayStep();
        }
    }
}
