/*
 * Plays a hit sound when this trigger meets a Solid object. Once the parent Rigidbody slows to 5
 * units per second or less, it loops the AudioSource's own clip. Leaving the Solid pauses that
 * sound.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CrystalRockRollingSound : MonoBehaviour
{
    private AudioSource aSource;

    private Rigidbody rBody;
    public AudioClip[] sfx;

    // Use this for initialization
    void Start ()
    {
        // DelayLoopingSound reads the speed of this parent Rigidbody.
        if (transform.parent.GetComponent<Rigidbody>() != null)
        {
            rBody = transform.parent.GetComponent<Rigidbody>();
        }
        aSource = GetComponent<AudioSource>();
	}

    void OnTriggerEnter(Collider collider)
    {
        if (collider.CompareTag("Solid"))
        {
            aSource.PlayOneShot(sfx[0], aSource.volume * GameMaster.gMaster.sfxVol);
            StartCoroutine("DelayLoopingSound");
        }
    }

    void OnTriggerExit(Collider collider)
    {
        if (collider.CompareTag("Solid"))
        {
            aSource.Pause();
        }
    }

    IEnumerator DelayLoopingSound()
    {
        while(rBody.velocity.magnitude > 5.0f)
        {
            yield return new WaitForEndOfFrame();
        }
        aSource.loop = true;
        aSource.Play();
    }
}
