/*
 * Activating it shows a pulse and plays a sound, then a timed coroutine shatters the crystal lock
 * and, one second after activation, enables the linked portal.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PortalUnlocker : MonoBehaviour
{
    public Portal pPortal;
    public GameObject pulse;
    public MeshRenderer crystal;
    public AudioClip sfx;
    public GameObject crystalShatter;
    public MeshRenderer crystalLock;

    private AudioSource aSource;
    // Start is called before the first frame update
    void Start()
    {
        // Activate depends on this AudioSource, so it must run after Start.
        aSource = GetComponent<AudioSource>();
    }

    public void Activate()
    {
        pulse.SetActive(true);
        aSource.PlayOneShot(sfx, aSource.volume * GameMaster.gMaster.sfxVol);
        // Started by name, so renaming Unlock breaks this call.
        StartCoroutine("Unlock");
    }

    public void HideCrystal()
    {
        crystal.enabled = false;
    }

    public void CrystalOn()
    {
        crystal.enabled = true;
    }

    IEnumerator Unlock()
    {
        yield return new WaitForSeconds(0.75f);
        crystalShatter.SetActive(true);
        crystalLock.enabled = false;
        // The lock vanishes a quarter second before the portal opens.
        yield return new WaitForSeconds(0.25f);
        pPortal.EnablePortal();
    }
}
