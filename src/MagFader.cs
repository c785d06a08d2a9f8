/*
 * Runs a timed light effect as a LightRunFader subclass. Activate stops any running coroutines,
 * activates every MagTrack and starts two chains at once: FadeIn raises the inherited intensity on
 * magMat, then turns on mainLight and starts TurnOff; RibbonOn lowers energyMesh's _Range to 0 and
 * then starts CrystalOn. After the inherited seconds, TurnOff runs FadeColor, which dims magMat,
 * turns off the tracks and disables mainLight, and CrystalOff, which then runs RibbonOff. Reset
 * stops everything and snaps each value to its off state.
 */
using UnityEngine;
using System.Collections;

public class MagFader : LightRunFader 
{
	public MeshRenderer energyMesh;
	public MeshRenderer crystalMesh;
	public Light crystalLight;
	public Light mainLight;
	public Material magMat;

	public MagTrack[] magTracks;

	float secIntensity = 0;

	/// <summary>
	/// Overridden empty so nothing starts until Activate.
	/// </summary>
	public override void Start(){}


	IEnumerator FadeColor()
	{
		while(intensity > 0)
		{
			// At 5 per second a full fade takes about 0.2 s; intensity can end slightly below 0.
			intensity -= Time.deltaTime * 5;
			magMat.SetFloat("_ColorIntensity", intensity);

			yield return new WaitForEndOfFrame();
		}

		for(int a = 0; a < magTracks.Length; a++)
		{
			magTracks[a].TurnOff();
		}

		mainLight.enabled = false;
	}

	IEnumerator FadeIn()
	{
		while(intensity < 1)
		{
			intensity += Time.deltaTime * 5;
			magMat.SetFloat("_ColorIntensity", intensity);

			yield return new WaitForEndOfFrame();
		}

		mainLight.enabled = true;
		StartCoroutine("TurnOff");
	}

	IEnumerator RibbonOn()
	{
		while(energyMesh.material.GetFloat("_Range") > 0)
		{
			// _Range falls 0.5 per second, so from 1 it takes about two seconds before the crystal
			// starts.
			energyMesh.material.SetFloat("_Range", energyMesh.material.GetFloat("_Range") - Time.deltaTime * 0.5f);
			yield return new WaitForEndOfFrame();
		}

		StartCoroutine("CrystalOn");
	}

	IEnumerator RibbonOff()
	{
		while(energyMesh.material.GetFloat("_Range") < 1)
		{
			energyMesh.material.SetFloat("_Range", energyMesh.material.GetFloat("_Range") + Time.deltaTime * 0.5f);
			yield return new WaitForEndOfFrame();
		}
	}

	IEnumerator CrystalOff()
	{
		while(crystalMesh.material.GetFloat("_ColorIntensity") > 0)
		{
			crystalMesh.material.SetFloat("_ColorIntensity", crystalMesh.material.GetFloat("_ColorIntensity") - Time.deltaTime * 2);
			secIntensity -= Time.deltaTime * 5;
			// The light changes 16 per second while the crystal colour changes 2 per second, so
			// over the half-second fade the light moves by about 8.
			crystalLight.intensity -= Time.deltaTime * 16;
			yield return new WaitForEndOfFrame();
		}

		StartCoroutine("RibbonOff");
	}


	IEnumerator CrystalOn()
	{
		while(crystalMesh.material.GetFloat("_ColorIntensity") < 1)
		{
			crystalMesh.material.SetFloat("_ColorIntensity", crystalMesh.material.GetFloat("_ColorIntensity") + Time.deltaTime * 2);
			secIntensity += Time.deltaTime * 5;
			crystalLight.intensity += Time.deltaTime * 16;
			yield return new WaitForEndOfFrame();
		}
	}


	IEnumerator TurnOff()
	{
		yield return new WaitForSeconds(seconds);
		StartCoroutine("FadeColor");
		StartCoroutine("CrystalOff");
	}


	public override void Activate(float time)
	{
		// Cancels any chain still running so a repeat Activate does not run two chains on the same
		// values.
		StopAllCoroutines();

		seconds = time;
		for(int a = 0; a < magTracks.Length; a++)
		{
			// Tracks have to be reactivated because MagTrack.TurnOff, called from FadeColor and
			// Reset, deactivates them.
			magTracks[a].gameObject.SetActive(true);
		}

		StartCoroutine("FadeIn");
		StartCoroutine("RibbonOn");
	}

	public override void Reset()
	{
		StopAllCoroutines();
		intensity = 0;
		secIntensity = 0;
		mainLight.enabled = false;
		magMat.SetFloat("_ColorIntensity", 0);
		energyMesh.material.SetFloat("_Range", 1);
		crystalMesh.material.SetFloat("_ColorIntensity", 0);
		crystalLight.intensity = 0;

		for(int a = 0; a < magTracks.Length; a++)
		{
			magTracks[a].TurnOff();
		}
	}
}
