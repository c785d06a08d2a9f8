/*
 * Plays a sound when an object tagged Avatar enters this trigger, but only while the animator's
 * base layer is in its Moving state.
 */
using UnityEngine;

public class TailSoundTrigger : MonoBehaviour {

    public Animator anim;
    public Nonando boss;
    public AudioClip sfx;
    AudioSource aSource;
    AnimatorStateInfo animInfo;

    // Use this for initialization
    void Start() {
        aSource = GetComponent<AudioSource>();
    }

    void OnTriggerEnter(Collider collider) {
        if (collider.CompareTag("Avatar")) {
            //play SFX if not opening or closing
            animInfo = anim.GetCurrentAnimatorStateInfo(0);
            if (animInfo.IsName("Moving")) {
                aSource.PlayOneShot(sfx, aSource.volume * GameMaster.gMaster.sfxVol);
            }



        }
    }

}
