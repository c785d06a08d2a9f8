using UnityEngine;
using System.Collections;

/// <summary>
/// Plant hazard. While enabled and active, a flower-form player with the alt controller on makes it
/// bloom, sets every torn attacking and turns on the extra colliders for fVariable seconds. It
/// rearms on a Boss trigger exit, on self renew, or on Reset.
/// </summary>
public class TornsGrower : Enemy {

    public AudioClip[] sfx;
    public bool bEnable;
    public Torns[] torns;                                           // Array of Torns attached to this grower
    public Collider[] colliders;                                    // Array of colliders attached to this grower
    public Transform bulb;                                          // Center circle transform where flower pedals fold out
    public bool bActive;                                            // Check if this grower is active
    public Material fade;                                           // The material that fades when this grower is destroyed
    public bool bSelfRenew;                                           // Check if this grower activates on it's own
    public SkinnedMeshRenderer mesh;
    public Animator anim;                                           // Animator for the bulb
    public MeshRenderer aura;                                       // Glow material for this grower

    [HideInInspector] public bool bBlooming;                          // Check if bulb is blooming
    [HideInInspector] public bool bOpen;                              // Check if bulb is opening
    bool bClose;                                                    // Check if bulb is closing
    /// <summary>
    /// Lets checkpoint Reset undo any Enable or Disable calls made since the level started.
    /// </summary>
    bool bOrigState;                                                // Store the original setting of the bEnable value
    AnimatorStateInfo nextStateInfo;
    bool bRunOnce;
    AudioSource aSource;                                            // Adds sfx to grower

    /// <summary>
    /// True only while Reset runs. Bloom checks it before its first yield, so the Bloom that Reset
    /// starts stays silent even though Reset clears this flag at its end.
    /// </summary>
    bool bReset;

	// Use this for initialization
	public override void Start () {                                 // Start function called before the first frame update

        aSource = GetComponent<AudioSource>();                      // Set up audiosource

        bOrigState = bEnable;                                       // Set a bool to the inital state of the bEnable bool

        bClose = false;                                             // Not yet closing
        bOpen = false;                                              // Not yet opening
        bBlooming = false;                                          // Bulb is not opening/closing


        // Glow alpha heads to 0.5 when enabled and to 0 when disabled.
        if (bEnable) {                                              // If this grower is enabled

            StartCoroutine("GlowOn");                               // Fade in material

        } else {                                                    // If not enabled

            StartCoroutine("GlowOff");                              // Fade out material

        }

        // Once set, Reset no longer calls Start. Reset calls Start only if Start has not run yet.
        bRunOnce = true;                                            // Run Start function - only once

	}

    void OnTriggerEnter (Collider collider)                         // Collider is triggered
    {

        // OnTriggerStay uses this same test, so clearing bActive first is what keeps one
        // activation from repeating every physics step.
        if (bEnable && collider.CompareTag ("Player") && CharAttrib.cAttrib.GetForm () == 2 && CharAttrib.cAttrib.AltControllerIsOn () && bActive) {      // Collider with player && player can attack && player is flower form && and the grower is active
            
            bActive = false;                                                                                // No longer active

            // Bloom is skipped while a previous open or close animation is still being handled,
            // but the torns still attack.
            if (!bBlooming) {                                                                               // Wait for bulb to close all the way

                StartCoroutine ("Bloom");                                                                   // Call bulb animation

            }

            foreach (Torns torn in torns) {                                                                 // Cycle through all the torns attached to this grower

                torn.Attack ();                                                                             // Initiate each torn to attack

            }

            if (colliders != null) {                                                                        // If colliders are attached

                foreach (Collider col in colliders) {                                                       // Cycle through each collider attached

                    col.enabled = true;                                                                     // Enable each collider

                }

            }

            // AliveTimer and Reactivate both wait fVariable seconds, so a self-renewing grower
            // rearms 0.5 s after its torns die.
            StartCoroutine ("AliveTimer");                                                                  // Set the duration of the grower

            if (bSelfRenew) {                                                                                 // If checked

                StartCoroutine ("Reactivate");                                                              // Reactivate the grower

            }

        }

    }

    /// <summary>
    /// Catches a player who is already inside the trigger when the grower becomes active, enabled
    /// or flower-ready, which OnTriggerEnter would miss.
    /// </summary>
    void OnTriggerStay (Collider collider)                                      // Collider stays triggered
    {                                                                           
                                                                                // Same as OnTriggerEnter - used for solo torn areas
        
        if (bEnable && collider.CompareTag ("Player") && CharAttrib.cAttrib.GetForm () == 2 && CharAttrib.cAttrib.AltControllerIsOn () && bActive) {    // Collider with player

            bActive = false;                                                                                            // No longer active

            if (!bBlooming) {

                StartCoroutine ("Bloom");

            }

            foreach (Torns torn in torns) {

                torn.Attack ();

            }

            if (colliders != null) {

                foreach (Collider col in colliders) {

                    col.enabled = true;

                }

            }

            StartCoroutine ("AliveTimer");

            if (bSelfRenew) {

                StartCoroutine ("Reactivate");

            }

        }

    }

    void OnTriggerExit (Collider collider)                          // Collider leaves collision
    {
                                                                    // Used to reset grower
        if (bEnable && collider.CompareTag ("Boss")) {              // Collider with boss trigger - set in level editing, no model

            bActive = true;                                         // Grower is active

            // Reads the current state, not the next one. If the bulb is already in Close, UnBloom
            // is skipped.
            nextStateInfo = anim.GetCurrentAnimatorStateInfo (0);   // Grab next state

            if (!nextStateInfo.IsName ("Close")) {                  // Bulb is not closing

                StartCoroutine ("UnBloom");                         // Call closing animation

            }

            foreach (Torns torn in torns) {                         // Cycle through all torns attached to grower

                torn.transform.gameObject.SetActive (true);         // Enable transform of torn - handles pedals, hitbox, etc.

                torn.Reset ();                                      // Reset torn

            }

        }

    }

    /// <summary>
    /// Grows the bulb 2 units per second on each axis until x reaches 0.75, which takes about 0.375
    /// s from zero. The last frame can overshoot by one step.
    /// </summary>
    IEnumerator Bloom ()                                            // Animates the bulb opening
    {

        if (!bReset) {

            aSource.PlayOneShot (sfx [0], aSource.volume * GameMaster.gMaster.sfxVol);              // Play open SFX
        }

        bBlooming = true;                                           // Enable animation handler
        bOpen = true;                                               // Enable animation handler

        // Only x is tested. All axes change by the same amount, so they stay equal.
        while (bulb.localScale.x < 0.75f) {                         // Sets max scale of bulb - increment if needed

            float increment = Time.deltaTime * 2;                   // Locks the animation to frames - looks consistent

            bulb.localScale += new Vector3 (increment, increment, increment);               // Adds to each axis for symetrical expansion

            yield return new WaitForEndOfFrame ();                  // Locks to frame rate

        }

    }

    /// <summary>
    /// Shrinks 5 units per second, so a 0.75 bulb closes in about 0.15 s.
    /// </summary>
    IEnumerator UnBloom ()                                          // Animate the bulb closing
    {

        aSource.PlayOneShot (sfx [1], aSource.volume * GameMaster.gMaster.sfxVol);                  // Play close SFX

        bBlooming = true;                                           // Enable animation handler
        bClose = true;                                              // Enable animation handler

        while (bulb.localScale.x > 0) {                             // Sets min scale of bulb - zero because it should be off screen entirely

            float increment = Time.deltaTime * 5;

            bulb.localScale -= new Vector3 (increment, increment, increment);               // Subract from each axis for symetrical shrinkage

            yield return new WaitForEndOfFrame ();

        }

        // The last step can go below zero, and a negative scale would mirror the bulb.
        bulb.localScale = Vector3.zero;                             // Set the scale of bulb to match the end of animation

    }

    IEnumerator AliveTimer ()                                       // Counts down the duration of the grower - set in level editing
    {
        
        // The torns die and the colliders turn off fVariable seconds after activation.
        yield return new WaitForSeconds (fVariable);                // Wait for a preset amount of time

        foreach (Torns torn in torns) {                             // Cycle through torns

            torn.Die ();                                            // Initiate torn Die function

        }

        if (colliders != null) {                                    // If colliders are attached

            foreach (Collider col in colliders) {                   // Cycle through attached colliders

                col.enabled = false;                                // Disable

            }

        }

    }

    IEnumerator Reactivate ()                                       // Used for self-renewing growers
    {

        // Waits 0.5 s beyond AliveTimer, so the torns have already died before the grower rearms.
        yield return new WaitForSeconds (fVariable + .5f);          // Set time for grower to reactivate - based on alivetimer plus additional .5f required to reactive

        bActive = true;                                             // Ready to be attacked

        nextStateInfo = anim.GetCurrentAnimatorStateInfo (0);       // Grab next animator state

        if (!nextStateInfo.IsName ("Close")) {                      // Check bulb is not closing

            StartCoroutine ("UnBloom");                             // Call close animation

        }

        foreach (Torns torn in torns) {                             // Cycle through all attached torns

            torn.transform.gameObject.SetActive (true);             // Enable

            torn.Reset ();                                          // Reset torn

        }

    }

    //**** FADE ****

    IEnumerator GlowOn ()                                           // Fade the glow aura material
    {

        // Alpha rises 5 per second, from 0 to 0.5 in about 0.1 s. The yield comes first, so at
        // least one frame passes. Renderer.material gives this aura its own material instance.
        while (aura.GetComponent<Renderer> ().material.color.a < 0.5f) {                // Stop at .5 alpha - transparent material that should match PlayerMask

            yield return new WaitForEndOfFrame ();                  // Line up with frame rate

            Color tempCol = aura.GetComponent<Renderer> ().material.color;          // Get current color of material

            tempCol.a += Time.deltaTime * 5;                        // Add to current value of alpha - consistent change framerate based

            aura.GetComponent<Renderer> ().material.color = tempCol;                // Update material color

        }

    }

    IEnumerator GlowOff ()                                          // Fade out the glow aura
    {

        // The same rate downward. The last step can leave alpha slightly below zero.
        while (aura.GetComponent<Renderer> ().material.color.a > 0) {           // While not completely transparent

            yield return new WaitForEndOfFrame ();                  // Line up with frame rate

            Color tempCol = aura.GetComponent<Renderer> ().material.color;

            tempCol.a -= Time.deltaTime * 5;

            aura.GetComponent<Renderer> ().material.color = tempCol;

        }

    }

    /// <summary>
    /// Puts the grower back in its checkpoint state. Without self renew it reopens the bulb and
    /// stays inactive. With self renew the bulb stays at zero until the player triggers it.
    /// </summary>
    public override void Reset ()                                   // Referenced from checkpoint system
    {

        bReset = true;                                              // Used to prevent sound play from Bloom Coroutine

        if (!bRunOnce) {                                            // If not the first time run

            Start ();

        }

        bulb.localScale = Vector3.zero;                             // Initial size of bulb

        bEnable = bOrigState;                                       // Reset to orig state

        if (!bSelfRenew) {                                            // Self renew is not checked

            // These flags are set before Bloom starts so Update drives the Open animator bool from
            // the first frame.
            bOpen = true;
            bBlooming = true;

            bActive = false;

            StartCoroutine ("Bloom");                               // Call bloom animation

        }

        fade.SetFloat ("_Cutoff", .1f);                             // Set cutoff to not transparent to avoid material sprite fade glitch with load

        mesh.GetComponent<Renderer> ().enabled = true;              // Re-enable the mesh/graphcs

        transform.GetComponent<Collider> ().enabled = true;

        if (bEnable) {

            StartCoroutine ("GlowOn");                              // Fade on glow aura

        } else {                                                    // If not enabled

            StartCoroutine ("GlowOff");                             // Fade off glow aura

        }

        bReset = false;                                             // Enable open SFX

    }

    void Deactivate ()                                              // Referenced from checkpoint system
    {

        // The trigger goes off before the torns die, so no new activation can start during their
        // death.
        transform.GetComponent<Collider> ().enabled = false;        // Set to false to make sure no collider confrontation errors

        foreach (Torns torn in torns)                               // Cycle through all attached torns
        {

            torn.Die ();                                            // Initate die function on each torn

        }

    }

    /// <summary>
    /// Forwards contact damage to every attached torn.
    /// </summary>
    public void TornDamage () {

        foreach (Torns torn in torns) {                             // Cycle through attached torns

            torn.ContactDamage ();                                  // Call contact damage function

        }

    }
    // Update is called once per frame
    void Update () {

        if (bBlooming) {                                            // Check if bulb is blooming

            AnimationHandler ();                                    // Call animations of bulb

        }

    }

    /// <summary>
    /// Keeps setting bClose or bOpen on the animator until the next state is Close or Open. It then
    /// clears that flag, and clearing bBlooming stops Update from polling. Closing is checked
    /// before opening.
    /// </summary>
    void AnimationHandler () {

        // This reads the transition target, so the flags clear once the animator starts moving
        // into Open or Close.
        nextStateInfo = anim.GetNextAnimatorStateInfo (0);          // Grab next animator state

        if (bClose) {                                               // If grower is closing

            if (nextStateInfo.IsName ("Close"))                     // Next animator state is close
            {

                bBlooming = false;                                  // Done blooming

                bClose = false;                                     // Done closing

                anim.SetBool ("bClose", false);                     // Reset animation bool

            } else {                                                

                anim.SetBool ("bClose", true);                      // Still closing - play animation

            }

        } else if (bOpen) {                                         // Grower is opening

            if (nextStateInfo.IsName ("Open"))                      // Next state is open
            {

                bBlooming = false;                                  // Done blooming

                bOpen = false;                                      // Done opening

                anim.SetBool ("bOpen", false);                      // Reset open bool

            } else {

                anim.SetBool ("bOpen", true);                       // Still opening - play animation

            }

        }

    }


    /// <summary>
    /// Enable and Disable change only bEnable and the glow. bActive keeps whatever value it had.
    /// </summary>
    public void Enable () {                                         // Turn on this grower - called from other switch script

        bEnable = true;                                             // Enabe

        StopCoroutine ("GlowOff");

        StartCoroutine ("GlowOn");                                  // Turn on glow

    }

    public void Disable () {                                        // Turn off this grower - called from other switch script

        bEnable = false;                                            // Disable

        StopCoroutine ("GlowOn");

        StartCoroutine ("GlowOff");                                 // Turn off glow

    }
}
