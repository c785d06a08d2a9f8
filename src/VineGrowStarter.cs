using System.Collections;
using UnityEngine;

/// <summary>
/// Bulb that grows its vine. A water-form player with the alt controller on activates it, once per
/// Reset. With bTurnOn it acts as a footstep that grows the vine on any player contact.
/// </summary>
public class VineGrowStarter : Enemy {
    public Transform extra;
    public AudioClip clip;
    public Animator anim;                                       // Bulb animation
    public Transform bulb;                                      // Center bulb connecting the primary vine
    public SkinnedMeshRenderer sMesh;                           // Referenced for fade in when activated
    bool bActivated;                                            // Check if vine has been activated
    public Collider[] colliders;                                // Turns off colliders except for the first to turn on
    public bool bTurnOn;                                        // Based on new game mechanic - a "footstep" that activates the vine when stepped on
    bool bRunOnce;
    bool bBlooming;                                             // Bulb is blooming
    bool bOpen;                                                 // Bulb is opening
    bool bClose;                                                // Bulb is closing
    AnimatorStateInfo nextStateInfo;
    AudioSource aSource;
	// Use this for initialization
	public override void Start () {

        aSource = GetComponent<AudioSource>();
        
        bOpen = false;
        bClose = false;
        
        // Only footsteps get this flag. OnTriggerStay uses it up on the first contact.
        if (bTurnOn) {                                          // If it is a footstep and already active

            bRunOnce = true;                                    // Make sure it is only called once

        }


        if (sMesh != null) {                                    // Make sure it has the component

            sMesh.enabled = false;                              // Disable the mesh so the bulb can materialize

        }

        // Makes the extra colliders solid. Their objects are switched on at activation and off
        // again on Reset.
        if (colliders != null) {                                // Make sure it has colliders premade

            foreach (Collider col in colliders) {               // For each turn on secondary colliders - hit box and others

                col.isTrigger = false;                          // Turn off collider to avoid poping

            }

        }
        
	}

    /// <summary>
    /// This path does not check bTurnOn, so a footstep in water form can also bloom here.
    /// </summary>
    void OnTriggerEnter (Collider collider) {

        if (!bActivated) {                                      // Check if already activated                          

            if (collider.CompareTag ("Player") && CharAttrib.cAttrib.AltControllerIsOn () && CharAttrib.cAttrib.GetForm () == (int)CharState.ALTFORM.WATER) {                         // Check if player is in water form


                if (extra != null) {
                    extra.gameObject.SetActive(true);
                }

                // Scaled by the player's SFX volume setting.
                aSource.PlayOneShot(clip, aSource.volume * GameMaster.gMaster.sfxVol);


                StartCoroutine ("Bloom");                       // Start bulb growing

                if (colliders != null) {                        // Additional colliders turned on

                    foreach (Collider col in colliders) {

                        col.gameObject.SetActive (true);

                    }

                }

                if(sMesh != null) {                             // Check if mesh is headbud

                    sMesh.enabled = true;                       // Turn on headbud mesh

                }

                StartCoroutine ("GrowVine");                    // Used for climbing vines

                bActivated = true;                              // Already activated

                // Lets Update drive the Open animator bool until the animator transitions into
                // Open.
                bBlooming = true;                               // Bulb opening
                bOpen = true;                                   // Bulb opening

            }

        }

    }

    IEnumerator GrowVine () {                                   // Vine growing sequence

        // _CutOff rises 2 per second, from 0 to 1 in about 0.5 s. This coroutine uses sMesh
        // directly, so sMesh must be set on any starter that activates.
        while (sMesh.material.GetFloat ("_CutOff") < 1) {       // Material with cutoff based on column - the higher the value, the more the mesh disappears - opposite of traditional way
            
            sMesh.material.SetFloat ("_CutOff", sMesh.material.GetFloat ("_CutOff") + Time.deltaTime * 2);   // Move cutoff sliders until gone

            yield return new WaitForEndOfFrame ();

        }

    }

    void OnTriggerStay (Collider collider) {

        // Footstep branch. It runs once per Reset and starts only the mesh and GrowVine, with no
        // bloom, colliders or bActivated.
        if (bTurnOn && collider.CompareTag ("Player")) {        // If it is a footstep - check bRunOnce

            if (bRunOnce) {                                     // Make sure it is only called once

                bRunOnce = false;

                if (sMesh != null) {

                    sMesh.enabled = true;

                }

                StartCoroutine ("GrowVine");
                
            }

        } else if (!bActivated) {

            if (collider.CompareTag ("Player") && CharAttrib.cAttrib.AltControllerIsOn () && CharAttrib.cAttrib.GetForm () == (int)CharState.ALTFORM.WATER) {

                StartCoroutine ("Bloom");

                if (colliders != null) {

                    foreach (Collider col in colliders) {

                        col.gameObject.SetActive (true);
                    }

                }

                if (sMesh != null) {

                    sMesh.enabled = true;

                }

                StartCoroutine ("GrowVine");

                bActivated = true;

            }

        }

    }

    public override void Reset () {                             // Called from Checkpoint

        if (bTurnOn) {                                          // If it is self-activating

            bRunOnce = true;                                    // Enable rerun

        }

        bActivated = false;                                     // Check for reset

        if (sMesh != null) {

            // Hidden again so the next activation can show it.
            sMesh.enabled = false;                              // Defaults false, based of bTurnOn

        }

        if (colliders != null) {

            foreach (Collider col in colliders) {
                
                // Collider objects turn off here and back on at activation.
                col.gameObject.SetActive (false);               // Disable all colliders except the default because there is no bulb animation and they overlap

            }

        }

        if (extra != null) {
            extra.gameObject.SetActive(false);
        }

        // A fresh cutoff lets GrowVine run again after this Reset.
        if (sMesh != null) {

            sMesh.material.SetFloat ("_CutOff", 0f);            // reset vine mesh materal fade

        }

        // Runs on every Reset. At scale zero the loop exits at once, but bClose still drives the
        // Close animator state.
        StartCoroutine ("UnBloom");
        
    }

    /// <summary>
    /// Grows 2 units per second to 0.75, about 0.375 s from zero.
    /// </summary>
    IEnumerator Bloom () {

        bBlooming = true;
        bOpen = true;

        while (bulb.localScale.x < 0.75f) {

            float increment = Time.deltaTime * 2;

            bulb.localScale += new Vector3 (increment, increment, increment);

            yield return new WaitForEndOfFrame ();

        }

    }

    IEnumerator UnBloom () {

        bBlooming = true;
        bClose = true;

        while (bulb.localScale.x > 0) {

            float increment = Time.deltaTime * 5;

            bulb.localScale -= new Vector3 (increment, increment, increment);

            yield return new WaitForEndOfFrame ();

        }

    }

    // Update is called once per frame
    void Update () {

        if (bBlooming) {

            AnimationHandler ();

        }

    }

    void AnimationHandler () {
        
        nextStateInfo = anim.GetNextAnimatorStateInfo (0);

        if (bClose) {
            if (nextStateInfo.IsName ("Close")) {
                bBlooming = false;
                bClose = false;
                anim.SetBool ("bClose", false);
            } else {
                anim.SetBool ("bClose", true);
            }
        } else if (bOpen) {
            if (nextStateInfo.IsName ("Open")) {
                bBlooming = false;
                bOpen = false;
                anim.SetBool ("bOpen", false);
            } else {
                anim.SetBool ("bOpen", true);
            }
        }

    }
}
