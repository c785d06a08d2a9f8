using UnityEngine;

/// <summary>
/// Plays "open" on every listed Animation. Reset rearms it for checkpoints.
/// </summary>
public class TriggerAnim : MonoBehaviour {                      // Animate - reusable
    public Animation[] anim;                                    // Array to animations
    bool bAnim;                                                 // Check if some aspect has been animated - used for multi components
    bool bOpen;                                                 // Check when opening

	/// <summary>
	/// Takes no collider, so any object entering the trigger opens it; there is no tag check.
	/// </summary>
	void OnTriggerEnter () {                                    // Animate on triggered

        for (int i = 0; i < anim.Length; i++) {                 // Cycle through all the animations

            // Each animation starts only if it is not already playing and the door has not opened
            // since the last Reset.
            if (!anim [i].isPlaying && !bOpen) {                // Check each component - close door if multiple component are open and player leaves partially

                anim [i].Play ("open");                         // Play open animation

                bAnim = true;                                   // Animation playing

            } else {

                bAnim = false;                                  // No animation playing

            }

        }

        if (bAnim) {                                            // If animation is playing

            bOpen = true;                                       // Door is open

        }

	}

    /// <summary>
    /// Only clears the open flag and plays no closing animation, so the door keeps its current
    /// pose.
    /// </summary>
    void Reset () {                                             // Reset with checkpoint

        bOpen = false;                                          // Door closed

    }

}
