/*
 * Spawns ground dust from the player's movement: Update turns emission on only while GameMaster
 * reports the player grounded and not on the frame "A" goes down, and FixedUpdate sets the spawn
 * rate and starting opacity from the player's speed, read from the CharAttrib singleton.
 */
using UnityEngine;

public class DustController : MonoBehaviour {

    private ParticleSystem dustParticles;
    private ParticleSystem.EmissionModule em;
    private ParticleSystem.MainModule mDustPart;

    void Start() {
        this.dustParticles = GetComponent<ParticleSystem>();
        this.mDustPart = dustParticles.main;
        this.em        = dustParticles.emission;
    }

    void Update() {
        if (GameMaster.gMaster.IsGrounded()
            && !Input.GetButtonDown("A")) {
            em.enabled = true;
        } else {
            em.enabled = false;
        }
    }

    void FixedUpdate() {
        if (CharAttrib.cAttrib.GetPlayerMagnitude() > CharAttrib.cAttrib.GetWalkClamp()
            && GameMaster.gMaster.IsGrounded()
            && GameMaster.gMaster.IsRunning()
            && !GameMaster.gMaster.IsJumping()) {
            // Rate scales with speed over the run clamp: speed 8 with run clamp 10 gives 50 × 0.8
            // = 40 particles per second.
            em.rateOverTime = 50f * (CharAttrib.cAttrib.GetPlayerMagnitude() / CharAttrib.cAttrib.GetRunClamp());
        } else {
            em.rateOverTime = 0f;
        }
        // Alpha uses the same ratio, 0.8 in that example, and is set even when the rate is zero.
        mDustPart.startColor = new Color(mDustPart.startColor.color.r, mDustPart.startColor.color.g, mDustPart.startColor.color.b,
            CharAttrib.cAttrib.GetPlayerMagnitude() / CharAttrib.cAttrib.GetRunClamp());
    }
}
