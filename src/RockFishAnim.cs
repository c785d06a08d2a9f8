/*
 * Plays the idle clip only while a renderer on this object is visible to a camera, and stops it
 * otherwise.
 */
using UnityEngine;

public class RockFishAnim : MonoBehaviour {

    public Animation anim;

    void OnBecameVisible()
    {

        anim.Play("e_anglarCave_idle");
    }

    void OnBecameInvisible()
    {

        anim.Stop("e_anglarCave_idle");
    }
}
