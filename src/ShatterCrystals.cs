/*
 * Hides two separate groups of crystal meshes and their damage colliders after a short delay,
 * plays a sound, and shows particle objects in their place, then can restore everything. Phase2
 * shatters the first group after 0.5 s and Phase3 shatters the second group after 0.25 s, so the
 * two groups can break at different times. Reset brings both groups back regardless of which
 * phases have run. Start caches the AudioSource that both shatter coroutines play through.
 */
using UnityEngine;
using System.Collections;

public class ShatterCrystals : MonoBehaviour {

    public bool bdemo;

    public AudioClip sfx;
    public GameObject[] particles1;
    public GameObject[] particles2;

    public MeshRenderer[] crystals1;
    public MeshRenderer[] crystals2;
    public BoxCollider[] damage1;
    public BoxCollider[] damage2;

    /// <summary>
    /// Fetched from this same GameObject in Start, and both shatter coroutines play their sound
    /// through it.
    /// </summary>
    AudioSource aSource;
    // Use this for initialization
    void Start() {


        aSource = GetComponent<AudioSource>();
    }

    /// <summary>
    /// Returns both groups to the intact state: meshes shown, damage colliders on, particles
    /// hidden.
    /// </summary>
    public void Reset() {
        //Enable Crystals
        foreach (MeshRenderer mesh in crystals1) {
            mesh.enabled = true;
        }
        foreach (BoxCollider box in damage1) {
            box.enabled = true;
        }
        //Disable particles
        foreach (GameObject particle in particles1) {
            particle.SetActive(false);
        }

        foreach (MeshRenderer mesh in crystals2) {
            mesh.enabled = true;
        }
        foreach (BoxCollider box in damage2) {
            box.enabled = true;
        }
        foreach (GameObject particle in particles2) {
            particle.SetActive(false);
        }
    }

    /// <summary>
    /// The sound plays first; then the meshes are hidden and their colliders are disabled together,
    /// so a crystal that can't be seen no longer collides.
    /// </summary>
    IEnumerator DelayShatter1() {
        yield return new WaitForSeconds(0.5f);
        // Scales the source volume by the global setting; PlayOneShot applies the source volume
        // again, e.g. 0.8 * 0.8 * 0.5 plays at 0.32.
        aSource.PlayOneShot(sfx, aSource.volume * GameMaster.gMaster.sfxVol);

        //disable crystals
        foreach (MeshRenderer mesh in crystals1) {
            mesh.enabled = false;
        }
        foreach (BoxCollider box in damage1) {
            box.enabled = false;
        }
        //enable particles
        foreach (GameObject particle in particles1) {
            particle.SetActive(true);
        }
    }

    IEnumerator DelayShatter2() {
        yield return new WaitForSeconds(0.25f);
        aSource.PlayOneShot(sfx, aSource.volume * GameMaster.gMaster.sfxVol);

        //disable crystals
        foreach (MeshRenderer mesh in crystals2) {
            mesh.enabled = false;
        }
        foreach (BoxCollider box in damage2) {
            box.enabled = false;
        }
        //enable particles
        foreach (GameObject particle in particles2) {
            particle.SetActive(true);
        }
    }

    public void Phase2() {
        // The coroutine is started by its string name, so renaming DelayShatter1 breaks this only
        // at runtime. A second call within 0.5 s starts a second coroutine, and the sound plays
        // twice.
        StartCoroutine("DelayShatter1");
    }

    public void Phase3() {
        StartCoroutine("DelayShatter2");
    }
}
