/*
 * Holds a trail at its starting length during mega mode and otherwise shrinks it to zero while the
 * player is alive.
 */
using UnityEngine;

public class MegaTrail : MonoBehaviour {

    public TrailRenderer trail;

    private float fTime;

    void Start() {
        this.fTime = trail.time;
    }

    void Update() {
        if (CharAttrib.cAttrib.GetMegaMode()) {
            trail.time = fTime;
        } else if (CharAttrib.cAttrib.GetHealth() > 0) {
            if (trail.time > 0f) {
                // Removes 1.25 seconds of trail time per second, so a 0.5-second trail is gone in
                // 0.4 seconds; an overshoot below zero is clamped on the next frame.
                trail.time -= Time.deltaTime * 1.25f;
            } else if (trail.time < 0f) {
                trail.time = 0f;
            }
        }
    }
}
