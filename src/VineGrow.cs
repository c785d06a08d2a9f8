using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Vine segment that slides toward the position it held at Awake, at fVariable units per second.
/// Activate passes down the follower chain.
/// </summary>
public class VineGrow : Enemy                                   // Value is length/height of vine
{

    public VineGrow follower;
    public Vector3 origPos;                                     // Vine's origin
    public bool bActive;                                        // Flower is active
    Vector3 targetLocation;                                     // The ending vine location
    Transform localTrans;                                       // Vine's current location

	void Awake () {
        localTrans = transform;                                 // Assign

        // The target is captured before the move to origPos below, so the vine ends where it was
        // placed in the editor.
        targetLocation = localTrans.position;                   // Default end value

        // Only x and y are tested. Both being zero, whatever z is, means unset, and the vine then
        // sits at its parent's origin.
        if (origPos.x == 0 && origPos.y == 0) {                 // With nothing entered

            localTrans.localPosition = Vector3.zero;            // Set to origin

        } else {

            localTrans.position = origPos;                      // Set origin

        }

    }

    IEnumerator Move () {

        // Ends within 0.1 of the target. MoveTowards never overshoots.
        while (Vector3.Distance (localTrans.position, targetLocation) > 0.1f) { // Until match

            localTrans.position = Vector3.MoveTowards (localTrans.position, targetLocation, Time.deltaTime * fVariable);    // Add or subtract based off polarity
            yield return new WaitForEndOfFrame ();              // Match frame rate

        }

    }

    public void Activate () {                                   // Called from Grow Sequencer
        
        if (follower != null) {

            // Followers start moving before this vine does.
            follower.Activate ();
        
        }

        StartCoroutine ("Move");

    }

    public override void Reset () {                             // Reset vine

        if (follower != null) {

            follower.Reset ();

        }

        // Stops Move so it cannot pull the vine away from the reset position on the next frame.
        StopAllCoroutines ();

        if (origPos.x == 0 && origPos.y == 0) {                 // Reset back to original location - originally in editor game object position

            localTrans.localPosition = Vector3.zero;

        } else {

            localTrans.position = origPos;                      // If location defined in the checkpoint

        }

    }

}
