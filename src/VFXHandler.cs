/*
 * Runs the player's particle effects from the inspector array partEmit, one effect per slot, such
 * as 3 for wind streaks, 6 for dust and 7 for a crystal trail. FixedUpdate chooses the continuous
 * effects each physics step, LateUpdate fires the single mega and death bursts, and the public
 * methods handle jumps, water, splashes and balloon pops. The em field is shared scratch: each
 * method reassigns it to the module it changes before writing, so no setting carries over between
 * effects.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class VFXHandler : MonoBehaviour {

    [Header("Other Components")]
    public Transform miniBody;

    public Transform ball;
    public Transform wrist;


    public CharMotion       cMotion;
    public ParticleSystem[] partEmit;
    public GameObject[] partPrefab;

    private bool    bMegaMode;
    private bool    bDeath;
    private Vector3 defaultPOS;
    private Transform player;
    /// <summary>
    /// Guard for WaterSplash; true from a splash until DestroyParticle runs one second later.
    /// </summary>
    private bool      bParticleActive;
    private CharAttrib cAttrib;
    public bool bSpikeVFX;
    /// <summary>
    /// Resting local position of the dust emitter, cached because WallDust moves the same emitter
    /// to the wrist.
    /// </summary>
    private Vector3 dustCloudPos;
    private ParticleSystem.EmissionModule em;


    //Destroy Water Splash VFX: Coroutine
    private IEnumerator DestroyParticle(GameObject partGO) {
        yield return new WaitForSeconds(1f);
        this.bParticleActive = false;
        Destroy(partGO);
    }

    void Start() {
        this.dustCloudPos = this.partEmit[6].transform.localPosition;
        this.cAttrib      = CharAttrib.cAttrib;
        this.defaultPOS   = transform.localPosition;
        player            = cMotion.transform;
    }

    //NORMAL UPDATE
    void FixedUpdate() {
        if (!this.cMotion.bIsGrounded) {
            WindStreaks();
        } else {
            // Grounded: streaks and their renderer are switched off outright.
            em        = partEmit[3].emission;
            em.enabled = false;
            partEmit[3].GetComponent<Renderer>().enabled = false;
        }
        // Slot 6 is shared: ground dust takes priority, wall dust is used while wall-sliding, and
        // otherwise its rate is zeroed.
        if (this.cMotion.bIsGrounded
            && this.cAttrib.GetBNormal()) {
            DustCloud();
        } else if (this.cMotion.bWallSlide) {
            WallDust();
        } else {
            em                  = partEmit[6].emission;
            em.rateOverTime = 0;
        }
        if (bSpikeVFX) {
            CrystalTrail();
        } else {
            em          = partEmit[7].emission;
            em.rateOverTime = 0;
        }
    }

    //LATE UPDATE
    void LateUpdate() {
        if (CharAttrib.cAttrib.GetMegaMode()) {
            // bMegaMode is re-armed whenever mega mode is off, so the burst plays once per entry
            // into mega mode.
            if (bMegaMode) {
                partEmit[0].Play(); //Mega VFX
                bMegaMode = false;
            }
        } else {
            bMegaMode = true;
        }
        // Plays once per Reset call, and only when health is exactly zero.
        if (CharAttrib.cAttrib.GetHealth() == 0 && bDeath) { //DEATH EVENT
            partEmit[1].Play(); //Death VFX
            bDeath = false;
        }
    }
    //Functions
    public void Reset() {
        bDeath = true;
    }

    public void ActivateWater() {
        // Uses slot 0, the same system as the mega burst, at 50 particles per second.
        em                  = partEmit[0].emission;
        this.partEmit[0].Play();
        em.enabled      = true;
        em.rateOverTime = 50;
    }

    public void DeactivateWater() {
        em                  = partEmit[0].emission;
        em.enabled      = false;
        em.rateOverTime = 0;
    }

    //Event functions
    public void PlayParticleEffect(int index) {
        // Index 2 is checked on its own, then 3, 4, 8 and 5 form one chain; any other index does
        // nothing.
        if (index == 2) {
            // With the alternate controller on, jump effects spawn 0.5 units lower here and 0.75
            // units lower for index 3.
            if (CharAttrib.cAttrib.AltControllerIsOn()) {
                this.partEmit[2].transform.position = transform.position - new Vector3(0, 0.5f, 0);
            } else {
                this.partEmit[2].transform.position = transform.position;
            }
            this.partEmit[2].Play(); //Jump VFX
        }
        if (index == 3) {
            if (CharAttrib.cAttrib.AltControllerIsOn()) {
                this.partEmit[5].transform.position = transform.position - new Vector3(0, 0.75f, 0);
            } else {
                this.partEmit[5].transform.position = transform.position;
            }
            this.partEmit[5].Play(); //Factory Jump
        } else if (index == 4) {
            // Index 4 chooses both the effect and its anchor point by the current form; a form not
            // listed plays nothing.
            if (this.cAttrib.GetForm() == (int)CharState.ALTFORM.BALL) {
                this.partEmit[11].transform.position = this.ball.position;
                this.partEmit[11].Play(); //Factory Bubble Jump
            } else if (this.cAttrib.GetForm() == (int)CharState.ALTFORM.WATER) {
                if (this.cAttrib.AltControllerIsOn()) {
                    this.partEmit[2].transform.position = this.miniBody.position;
                } else {
                    this.partEmit[2].transform.position = this.ball.position;
                }
                this.partEmit[2].Play(); //Jump VFX
            } else if (this.cAttrib.GetForm() == (int)CharState.ALTFORM.SPIKE) {
                if (this.cAttrib.AltControllerIsOn()) {
                    this.partEmit[5].transform.position = this.miniBody.position;
                } else {
                    this.partEmit[5].transform.position = this.ball.position;
                }
                this.partEmit[5].Play(); //Factory Jump
            } else if (this.cAttrib.GetForm() == (int)CharState.ALTFORM.BALLOON) {
                this.partEmit[4].transform.position = this.miniBody.position;
                this.partEmit[4].Play(); //Bounce
            } else if (this.cAttrib.GetForm() == (int)CharState.ALTFORM.MAGNET) {
                if (this.cAttrib.AltControllerIsOn()) {
                    this.partEmit[9].transform.position = this.miniBody.position;
                } else {
                    this.partEmit[9].transform.position = this.ball.position;
                }
                this.partEmit[9].Play(); //Jump VFX
            }
        } else if (index == 8) {
            // Turns the whole emitter object on; StopParticle turns any slot's object back off.
            this.partEmit[8].gameObject.SetActive(true);
        } else if (index == 5) {
            this.partEmit[9].Play(); //Wall Jump;
        }
    }

    public void StopParticle(int index) {
        this.partEmit[index].gameObject.SetActive(false);
    }

    private void ChangeSize() {
        // Form values up to 2 with the alternate controller lower and flatten this object;
        // otherwise it returns to its start position with a taller scale.
        if (CharAttrib.cAttrib.GetForm() <= 2 && CharAttrib.cAttrib.AltControllerIsOn()) {
            transform.localPosition = new Vector3(0, -0.6f, 0);
            transform.localScale = new Vector3(0.35f, 0.35f, 1);
        } else {
            transform.localPosition = defaultPOS;
            transform.localScale = new Vector3(0.35f, 0.56f, 1);
        }
    }

    private void WindStreaks() {
        em = partEmit[3].emission;
        // Streaks start above speed 20 while emission is off, and stay on until the speed drops to 20.
        if (player.GetComponent<Rigidbody>().velocity.magnitude > 20f && !em.enabled) {
            this.partEmit[3].Play();
            em.enabled = true;
            this.partEmit[3].GetComponent<Renderer>().enabled = true;
        } else if (player.GetComponent<Rigidbody>().velocity.magnitude <= 20f) {
            em.enabled = false;
            this.partEmit[3].GetComponent<Renderer>().enabled = false;
        }
        if (em.enabled) {
            // Turns the emitter so its backward axis heads along the velocity, smoothed by Slerp
            // at 25 × deltaTime per step.
            var toRotation = Quaternion.FromToRotation(-partEmit[3].transform.forward, player.GetComponent<Rigidbody>().velocity)
                             * partEmit[3].transform.rotation;
            partEmit[3].transform.rotation = Quaternion.Slerp(partEmit[3].transform.rotation, toRotation, Time.deltaTime * 25f);
            // Facing then overwrites Y and Z with fixed angles, so only the X tilt from the Slerp
            // is kept; at zero X scale the Slerp result stands.
            if (player.localScale.x > 0f) {
                partEmit[3].transform.rotation = Quaternion.Euler(partEmit[3].transform.rotation.eulerAngles.x, 270f, 180f);
            } else if (player.localScale.x < 0f) {
                partEmit[3].transform.rotation = Quaternion.Euler(partEmit[3].transform.rotation.eulerAngles.x, 90f, 180f);
            }
        }
    }

    //Waterfall: Splash effect at point of contact
    public void WaterSplash(Vector3 contactPos) {
        if (!this.bParticleActive) { //Precaution; prevents more than one particle plays
            cAttrib.PlayWaterSplash();
            contactPos.y += 0.1f; //contactPos raise by 0.1 to minimize particle size from water plane -- not good for physics bc player is not on plane
            this.bParticleActive = true;
            //Reference particle GO
            GameObject splashGO = Instantiate(this.partPrefab[0], contactPos, Quaternion.Euler(-90, 0, 0));
            StartCoroutine("DestroyParticle", splashGO); //Destroy the GameObject after one second of particle being played
        }
    }

    //Calls jump off stones -- to be placed near the feet of character
    public void DustCloud() {
        em = partEmit[6].emission;
        transform.localScale = new Vector3(1f, 1f, 1f);
        // Puts the emitter back from the wrist position where WallDust may have left it.
        this.partEmit[6].transform.localPosition = dustCloudPos;
        if (!cAttrib.GetMegaMode()) {
            // Rate follows the player's speed: 10 units per second gives 6 particles per second.
            em.rateOverTime = cAttrib.GetComponent<Rigidbody>().velocity.magnitude * 0.6f;
        } else {
            em.rateOverTime = 0f;
        }
    }

    //Dust for wall sliding
    public void WallDust() {
        em = partEmit[6].emission;
        transform.localScale = new Vector3(1f, 1f, 1f);
        if (!cAttrib.GetMegaMode()) {
            // In mega mode the emitter is left where it was and only the rate is zeroed.
            this.partEmit[6].transform.position = wrist.position;
            em.rateOverTime = cAttrib.GetComponent<Rigidbody>().velocity.magnitude * 0.6f;
        } else {
            em.rateOverTime = 0f;
        }
    }

    //Crystal Rising spike keeps crystal trail when grounded
    public void CrystalTrail() {
        // Follows CharMotion's contact point each step; emits 10 particles per second only when
        // grounded, out of mega mode and faster than 5.
        this.partEmit[7].transform.position = this.cMotion.vContactPoint;
        em = partEmit[7].emission;
        if (!cAttrib.GetMegaMode() && GameMaster.gMaster.IsGrounded()) {
            if (cMotion.GetComponent<Rigidbody>().velocity.magnitude > 5f) {
                em.rateOverTime = 10f;
            } else {
                em.rateOverTime = 0f;
            }
        } else {
            em.rateOverTime = 0f;
        }
    }

    public void BalloonPop() {
        this.partEmit[10].Play();
    }
}
