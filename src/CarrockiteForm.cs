/*
 * Shatters a crystal-headed enemy when the player touches it in mega mode, or in the spike form
 * with the alternate controller on. On shatter it plays a sound, disables the linked DamageVolume
 * and swaps the crystal head for a flower head that unfolds through Grow. It also shows particles
 * and makes the linked Carrockite neutral. Reset puts the crystal state back.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CarrockiteForm : Enemy
{
    public Carrockite cKite;
    public AudioClip shatter;
    private AudioSource aSource;
    public SkinnedMeshRenderer flowerHead;
    public MeshRenderer crystalHead;
    public ParticleSystem pEffect;
    public DamageVolume dVolume;

    void Awake()
    {
        aSource = GetComponent<AudioSource>();
    }

    void OnTriggerEnter(Collider collider)
    {
        if (collider.CompareTag("Player"))
        {
            if(!bToggle && (CharAttrib.cAttrib.GetMegaMode() || (CharAttrib.cAttrib.GetForm() == (int)CharState.ALTFORM.SPIKE && CharAttrib.cAttrib.AltControllerIsOn())))
            {
                // bToggle records the shatter until Reset.
                bToggle = true;
                // The volume is the source's own volume scaled by the game's effects volume.
                aSource.PlayOneShot(shatter, aSource.volume * GameMaster.gMaster.sfxVol);
                dVolume.Disable();
                flowerHead.GetComponent<Renderer>().enabled = true;
                StartCoroutine("Grow");
                pEffect.gameObject.SetActive(true);
                crystalHead.GetComponent<Renderer>().enabled = false;
                cKite.SetNeutral();
            }
        }
    }

    IEnumerator Grow()
    {
        while (flowerHead.GetBlendShapeWeight(0) > 0f)
        {
            // Lowers blend shape 0 by 150 per second. Starting from the 100 set in Reset, it
            // reaches zero after about 0.67 seconds.
            flowerHead.SetBlendShapeWeight(0, flowerHead.GetBlendShapeWeight(0) - Time.deltaTime * 150f);
            yield return new WaitForEndOfFrame();
        }
    }

    public override void Reset()
    {
        bToggle = false;
        crystalHead.GetComponent<Renderer>().enabled = true;
        pEffect.gameObject.SetActive(false);
        dVolume.Enable();
        flowerHead.GetComponent<Renderer>().enabled = false;
        flowerHead.SetBlendShapeWeight(0, 100f);

    }
}
