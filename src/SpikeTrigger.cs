/*
 * A hidden spike trap that arms after the player first passes through. The first exit after an
 * entry starts DelaySpike, which 0.25 s later shows the spikes, hides the filaments and marks the
 * trap active. From then on, each player entry costs one health while the game reports the player
 * alive. Reset returns the trap to its hidden, unarmed state.
 */
using System;
using UnityEngine;
using System.Collections;

using Random = System.Random;

public class SpikeTrigger : Enemy
{
    //INSPECTOR VERIABLES
    public AudioClip sfx;
    public AudioSource asAudio;
    public float fFilamentsOffset;
    public float fSpikeOffset;
    public Transform tFilaments;
    public Transform tSpikes;
    //BOOLEAN VERIABLES
    private bool bActive;
    private bool bEntered;
    /// <summary>
    /// Keeps the exit from arming the trap more than once until Reset.
    /// </summary>
    private bool bRunOnce;

    private void Awake()
    {
        tSpikes.GetComponent<Renderer>().enabled = false;
        bRunOnce = true;

    }

    IEnumerator DelaySpike()
    {
        yield return new WaitForSeconds(0.25f);
        Spike();
    }

    void OnTriggerEnter(Collider collider)
    {
        // Entries before arming only record bEntered, which the exit check requires.
        if (collider.CompareTag("Player") && bActive && GameMaster.gMaster.IsAlive())
        {
            bEntered = true;
            CharAttrib.cAttrib.UpdateHealth(-1);
        }
        else if(collider.CompareTag("Player"))
        {
            bEntered = true;
        }
    }

    void OnTriggerExit(Collider collider)
    {
        if(collider.CompareTag("Player") && bEntered && bRunOnce)
        {
            bRunOnce = false;
            StartCoroutine("DelaySpike");
        }
    }

    public override void Reset()
    {
        //RESET ENEMIES
        bRunOnce = true;
        bEntered = false;
        bActive = false;
        transform.GetComponent<Collider>().isTrigger = true;
        tSpikes.GetComponent<Renderer>().enabled = false;
        tFilaments.GetComponent<Renderer>().enabled = true;
    }

    void Spike()
    {
        //DO ONCE
        bEntered = false;
        bActive = true;
        bRunOnce = false;
        tSpikes.GetComponent<Renderer>().enabled = true;
        tFilaments.GetComponent<Renderer>().enabled = false;
        asAudio.PlayOneShot(sfx, asAudio.volume * GameMaster.gMaster.sfxVol);
    }
}
