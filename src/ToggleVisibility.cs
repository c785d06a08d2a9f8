/*
 * Hides the orig renderers and shows the replacement while the player is inside the trigger, and
 * swaps back on exit. Start sets the initial state of orig visible and replacement hidden.
 */
using UnityEngine;

/*
 * ======================================================================================
 * 
 * Toggles enabling and disabling of meshes
 *
 * ======================================================================================
 */

public class ToggleVisibility : MonoBehaviour {
    public MeshRenderer[] orig;
    public MeshRenderer replacement;

    void Start()
    {
        foreach (MeshRenderer o in orig)
        {
            o.enabled = true;
        }
        replacement.enabled = false;
    }

    void OnTriggerStay(Collider collider)
    {
        // Reapplied every physics step while the player stays, so other code re-enabling orig is
        // overridden.
        if (collider.CompareTag("Player"))
        {
            foreach (MeshRenderer o in orig)
            {
                o.enabled = false;
            }
            replacement.enabled = true;
        }
    }

    void OnTriggerExit(Collider collider)
    {
        if (collider.CompareTag("Player"))
        {
            foreach (MeshRenderer o in orig)
            {
                o.enabled = true;
            }
            // Exit of any Player-tagged collider restores the originals.
            replacement.enabled = false;
        }
    }
}
