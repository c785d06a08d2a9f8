/*
 * A crystal that also carries a damage volume. Only a player in mega mode breaks it, and breaking
 * turns off the damage volume, the optional extra object and every crystal collider before the
 * base break runs.
 */
using UnityEngine;

public class SpikeCrystal : BreakableCrystal {

	//INSPECTOR VERIABLES
	public DamageVolume dVolume;
	//PRIVATE VERIABLES
	AudioSource aSource;
	
	void Awake()
	{
		aSource = GetComponent<AudioSource>();
	}

	void OnTriggerEnter(Collider collider)
	{
		if (collider.CompareTag("Player") && CharAttrib.cAttrib.GetMegaMode())
		{
			dVolume.Disable();
			if (extra != null)
			{
				extra.gameObject.SetActive(false);
			}
			foreach(Collider col in crystalColliders)
            {
				col.enabled = false;
            }
			BreakCrystal();
			aSource.PlayOneShot(breakSFX, aSource.volume*GameMaster.gMaster.sfxVol);
		}
	}

	public override void Neutral()
    {
		base.Neutral();
    }

	public override void Reset()
    {
		// The damage volume is re-enabled before the base crystal is restored.
		dVolume.Enable();
		base.Reset();
    }
}
