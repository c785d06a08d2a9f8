/*
 * Plays a character's step, slide and power-up effects, alternating between two step clips and
 * enabling dust or power objects.
 */
using UnityEngine;

public class SquishSFX : MonoBehaviour 
{
	public AudioClip steps, steps2, slide;
	public AudioSource aSource;
	public GameObject dust;
	public GameObject power;
	public bool b2DSound;
	bool bSteps;

	public void Step()
	{
		if (bSteps == true) 
		{
			bSteps = false;
			aSource.PlayOneShot (steps, GameMaster.gMaster.sfxVol);
		} 
		else 
		{
			bSteps = true;
			aSource.PlayOneShot (steps2, GameMaster.gMaster.sfxVol);
		}
	}

	public void Slide()
	{
		// Forcing 2D leaves spatialBlend at 0, so later steps also play unpositioned.
		if (b2DSound == true) 
		{
			aSource.spatialBlend = 0.0f;
		}
		dust.SetActive (true);
		aSource.PlayOneShot (slide, GameMaster.gMaster.sfxVol);
	}

	public void Empowered()
	{
		power.SetActive (true);
	}
}
