/*
 * A trigger volume that relays commands to an OkitaController when the player or the boss enters.
 * Depending on its settings it queues an animation state, sends Okita to target[index], changes
 * its speed and sets its x rotation. bPlayerOnly and bBossOnly limit which tag counts, and
 * bTriggerOnce disables the volume after one use. Activate and Deactivate switch it on and off at
 * run time, and Reset restores the enabled state read in Start.
 */
using UnityEngine;

public class OkitaTrigger : MonoBehaviour {

    public OkitaController okita;

    /// <summary>
    /// Setting both flags makes the trigger ignore both tags.
    /// </summary>
    public bool bPlayerOnly;
    public bool bBossOnly;

    public int index; //index of location in which okita check/request to move to

    public bool bSetSpeed;

    public bool bTriggerOnce;

    public bool bStationary;

    public bool bRotate;
    public float xRotation;
    public float speed;

    public string animState;

    public bool bEnabled;

    private bool bCacheEnabled;

    private void Start()
    {
        // Initial enabled state, restored by Reset.
        bCacheEnabled = bEnabled;
    }

    //moves okita controller to sepecified traget index location
    private void OnTriggerEnter(Collider collider)
    {
        if (bEnabled)
        {
            if (collider.CompareTag("Player") && !bBossOnly)
            {
                //activate specified anim state
                if (animState != null) { okita.ActivateAnimState(animState); }

                if (!bStationary) { okita.MoveTo(index); }

                if (bSetSpeed) { okita.ChangeSpeed(speed); }

                if (bTriggerOnce) { bEnabled = false; }

                if (bRotate) { okita.RotateTransform(xRotation); }
            }
            else if (collider.CompareTag("Boss") && !bPlayerOnly)
            {
                //activate specified anim state
                if (animState != null) { okita.ActivateAnimState(animState); }

                // The order of these calls does not matter within the frame: they only set fields
                // that OkitaController reads in its own Update.
                if (bRotate) { okita.RotateTransform(xRotation); }

                if (bSetSpeed) { okita.ChangeSpeed(speed); }

                if (!bStationary) { okita.MoveTo(index); }

                if (bTriggerOnce) { bEnabled = false; }
            }
        }
    }

    public void Reset()
    {
        bEnabled = bCacheEnabled;
    }

    public void Activate()
    {
        bEnabled = true;
    }

    public void Deactivate()
    {
        bEnabled = false;
    }
}
