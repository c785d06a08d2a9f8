/*
 * Part of the squish system: when this object stops being seen by every camera while it is active,
 * below the camera and the player is not invincible, it waits 0.25 seconds, then freezes the
 * squish rigidbody and takes 5 health.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class KillMe : MonoBehaviour {

    public Rigidbody squishMain;

    private bool bKill;

    //Subscript of Squish system

    private void OnBecameInvisible() { //On invisible
        if (GameMaster.gMaster != null) {
            if (GameMaster.gMaster.GetCamLocation().y > transform.position.y
                && gameObject.activeInHierarchy && !GameMaster.gMaster.bInvincible) {
                bKill = true;
                StartCoroutine("KillDelay");
            }
        }
    }

    IEnumerator KillDelay() {
        yield return new WaitForSeconds(0.25f);
        // OnBecameVisible clears bKill during the wait, which cancels the damage if the object
        // comes back into view.
        if (bKill) {
            squishMain.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation;
            CharAttrib.cAttrib.UpdateHealth(-5);
        }
    }

    void OnBecameVisible() {
        bKill = false;
    }
}
