using UnityEngine;

/// <summary>
/// Crystal that breaks into pieces when neutralized; Reset puts it back whole.
/// </summary>
public class BreakableCrystal : Enemy {

	public Transform extra;				//extra crystal part, hidden once broken
	public Collider[] crystalColliders;	//switched off once broken
	public AudioClip breakSFX;
	public Renderer crystalMesh;		//the whole crystal, hidden once broken
	public GameObject pieces;			//the broken pieces, shown once broken

	public void BreakCrystal()
	{
		// crystalMesh is required here and in Reset; only pieces and extra may be left unset.
		crystalMesh.enabled = false;
		if (pieces != null)
		{
			pieces.SetActive(true);
		}
	}

	public override void Neutral()
	{
		if (extra != null)
		{
			extra.gameObject.SetActive(false);
		}
		foreach (Collider col in crystalColliders)
		{
			col.enabled = false;
		}
		BreakCrystal();
		AudioSource aSource = GetComponent<AudioSource>();
		aSource.PlayOneShot(breakSFX, aSource.volume * GameMaster.gMaster.sfxVol);
	}

	/// <summary>
	/// Undoes each step of Neutral, so a crystal can be broken and restored any number of times.
	/// </summary>
	public override void Reset()
	{
		if (extra != null)
		{
			extra.gameObject.SetActive(true);
		}
		foreach (Collider col in crystalColliders)
		{
			col.enabled = true;
		}
		crystalMesh.enabled = true;
		if (pieces != null)
		{
			pieces.SetActive(false);
		}
	}
}
