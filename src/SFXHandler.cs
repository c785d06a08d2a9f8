/*
 * Plays the player's sound effects after each frame's movement: a jump sound whenever CharMotion
 * raises a jump flag, a single sound on entering mega mode, and grass footsteps while moving on
 * the ground. Volume for the first two is read once from GameMaster at Start.
 */
using UnityEngine;

public class SFXHandler : MonoBehaviour {
    public CharMotion    cMotion;
    public AudioSource[] sfx;
    public AudioSource[] grass;
    public float         footStepRate;
    private int          stepIndex;
    private float        fStepTimeStamp;
    private float   volume;
    private bool    bMegaMode;

    void Start() {
        this.volume = GameMaster.gMaster.sfxVol;
    }

    void LateUpdate() {
        PlaySound();
    }

    private void PlaySound() {
        if (cMotion.bBasicJump || (cMotion.bWallJumpTrigger)) {
            this.sfx[0].volume = volume;
            this.sfx[0].Play();
        }
        if (CharAttrib.cAttrib.GetMegaMode()) {
            // bMegaMode is re-armed whenever mega mode is off, so the sound plays once for each
            // entry into mega mode.
            if (bMegaMode) {
                this.sfx[1].volume = volume;
                this.sfx[1].Play();
                bMegaMode = false;
            }
        } else {
            bMegaMode = true;
        }
        Grass();
    }

    //Footsteps
    private void Grass() {
        if (cMotion.bIsGrounded) {
            if (cMotion.GetComponent<Rigidbody>().velocity.magnitude > 2f
                && Time.time - this.fStepTimeStamp > footStepRate) {
                this.fStepTimeStamp = Time.time;
                // Advances before playing, so with three clips the order is 1, 2, 0, 1; each step
                // gets a random pitch between 0.5 and 1.
                stepIndex++;
                if (stepIndex > grass.Length - 1) {
                    stepIndex = 0;
                }
                this.grass[stepIndex].pitch = Random.Range(0.5f, 1f);
                this.grass[stepIndex].Play();
            }
        }
    }
}
