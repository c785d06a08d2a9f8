/*
 * Runs an intro cutscene. Play fades the screen out, then switches to the cutscene's listener and
 * music and enables the animator. Public step methods toggle objects, play one-shot sounds and
 * start coroutines that change material properties frame by frame. Once input is allowed, holding
 * any key fills a skip counter. Both skipping and LoadMainGame fade out and then call GameMaster's
 * NewGame. Awake caches the ray and crystal materials that FadeRays and FadeCrystal edit, so it
 * must run before KillCrystal.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Audio;

public class CutsceneFunctions : MonoBehaviour
{
	public float fadeRate, flowerFade;
	public Animator animAC;
	public Camera cutsceneCam;
	public LevelMusic lMusic;

	public AudioSource darkGrowth;
	public AudioClip deathStarIntro, deathStarImpact, aClip, dangerClip, flowerSound;

	public GameObject deathClouds;
	public MeshRenderer darkcrystal, crystalMesh, rays;
	public GameObject animatedElements, powerRing, darkCore, pulse, introGulock;
	public SkinnedMeshRenderer ulizini, flower;
	public Material flowerMat;
	public Animation anim;
	public AudioListener aListener;
	private Material raysMat, crystalMat;
	public AudioSource aSource;
	public GameObject skipText;
	bool bListen;
	/// <summary>
	/// Grows at 1.5 per second of held keys, so about two seconds passes the threshold of 3.
	/// Releasing keys never resets it, so short presses add up.
	/// </summary>
	float holding;
	bool bSkip;

	void Update ()
	{
		if (Input.anyKey && bListen) 
		{
			holding += Time.deltaTime * 1.5f;
			if (skipText.activeSelf == false) 
			{
				skipText.SetActive(true);
			}
		}
		// bSkip latches so Skip starts only once, and clearing bListen stops further holds from
		// counting.
		if (holding > 3.0f && bSkip == false) 
		{
			bListen = false;
			bSkip = true;
			skipText.SetActive(false);
			StartCoroutine ("Skip");
		}
	}

	/// <summary>
	/// Waits a fixed second instead of polling bFading before starting the new game.
	/// </summary>
	IEnumerator Skip()
	{
		GameMaster.gMaster.FadeOut ();
		lMusic.FadeOut ();
		yield return new WaitForSeconds (1.0f);
		GameMaster.gMaster.NewGame ();
	}

	public void AllowInput()
	{
		bListen = true;
	}

	void Awake()
	{
		cutsceneCam.depth = 0; 
		aListener.enabled = false;
		// Renderer.material returns a per-renderer instance, so the fades change only these
		// renderers.
		raysMat = rays.material;
		crystalMat = crystalMesh.material;
		GameMaster.gMaster.SetPlayerCam(transform);
		GameMaster.gMaster.CutsceneCam ();
	}

	public void Core()
	{
		darkCore.SetActive (true);
	}

	public void Pulse()
	{
		pulse.SetActive (true);
	}

	IEnumerator FadeCrystal()
	{
		// Subtracts fadeRate per second, so with fadeRate 0.5 an intensity of 1 reaches 0 in about
		// two seconds. The lerp toward black runs alongside it and may not be fully black when the
		// loop stops.
		while (crystalMat.GetFloat ("_ReflectionIntensity") > 0.0)
		{
			crystalMat.SetFloat ("_ReflectionIntensity", crystalMat.GetFloat ("_ReflectionIntensity") - (fadeRate * Time.deltaTime));
			crystalMat.color = Vector4.Lerp (crystalMat.color, Color.black, Time.deltaTime * fadeRate);
			yield return new WaitForEndOfFrame ();
		}
	}

	IEnumerator FadeRays()
	{
		while (raysMat.GetFloat ("_EmissionIntensity") > 0.0)
		{
			raysMat.SetFloat ("_EmissionIntensity", raysMat.GetFloat ("_EmissionIntensity") - (fadeRate * Time.deltaTime));
			yield return new WaitForEndOfFrame ();
		}
	}

	public void KillCrystal()
	{
		StartCoroutine ("FadeCrystal");
		StartCoroutine ("FadeRays");
	}

	public void HideUlizini()
	{
		ulizini.enabled = false;
	}

	public void ShowUlizini()
	{
		ulizini.enabled = true;
	}

	public void FlowerReveal()
	{
		StartCoroutine ("FlowerSequence");
	}

	public void CloseFlower()
	{
		anim.Play ();
	}

	IEnumerator FlowerSequence()
	{
		aSource.PlayOneShot(flowerSound, GameMaster.gMaster.sfxVol);
		powerRing.SetActive (true);
		// Raises the cutoff until it reaches 0.5, then replaces the faded material with flowerMat.
		while (flower.material.GetFloat ("_Cutoff") < 0.5f) 
		{
			flower.material.SetFloat ("_Cutoff", flower.material.GetFloat ("_Cutoff") + (Time.deltaTime * flowerFade));
			yield return new WaitForEndOfFrame ();
		}
		flower.material = flowerMat;
	}

	public void GrowVeins()
	{
		darkGrowth.PlayOneShot (darkGrowth.clip, GameMaster.gMaster.sfxVol);
		StartCoroutine ("GrowDarkCrystal");
	}

	IEnumerator GrowDarkCrystal()
	{
		// Uses a fixed rate of 0.1 per second, so a cutoff starting at 0 reaches 1 in about ten
		// seconds.
		while (darkcrystal.material.GetFloat ("_Cutoff") < 1.0f) 
		{
			darkcrystal.material.SetFloat ("_Cutoff", darkcrystal.material.GetFloat ("_Cutoff") + (Time.deltaTime * 0.1f));
			yield return new WaitForEndOfFrame ();
		}
	}

	public void DeathClouds()
	{
		deathClouds.SetActive (true);
	}

	public void Play()
	{
		StartCoroutine ("StartCutscene");
	}

	IEnumerator StartCutscene()
	{
		GameMaster.gMaster.FadeOut ();
		// Waits for the fade-out to finish so the swaps below happen while the screen is dark.
		while (GameMaster.gMaster.bFading == true) 
		{
			yield return new WaitForEndOfFrame ();
		}
		bListen = true;
		introGulock.SetActive (false);
		GameMaster.gMaster.FadeIn ();
		GameMaster.gMaster.circleFade.Disable ();
		GameMaster.gMaster.DeactivateCamAudio ();
		aListener.enabled = true;
		lMusic.DisableLoop();
		lMusic.FadeInTrack (aClip);
		cutsceneCam.fieldOfView = 32.2f;
		animatedElements.SetActive (true);
		animAC.enabled = true;
		while (GameMaster.gMaster.bFading == true) 
		{
			yield return new WaitForEndOfFrame ();
		}
	}

	public void LoadMainGame()
	{
		StartCoroutine ("DelayLoadGame");
	}

	IEnumerator DelayLoadGame()
	{
		// Pauses half a second, then allows two seconds for the fade-out before NewGame.
		yield return new WaitForSeconds (0.5f);
		GameMaster.gMaster.FadeOut ();
		yield return new WaitForSeconds (2.0f);
		GameMaster.gMaster.NewGame ();
	}

	public void DangerSong()
	{
		lMusic.FadeInTrack (dangerClip);
	}

	public void DeathStarIntro()
	{
		aSource.PlayOneShot (deathStarIntro, GameMaster.gMaster.sfxVol);
	}

	public void DeathStartImpact()
	{
		aSource.PlayOneShot (deathStarImpact, GameMaster.gMaster.sfxVol);
	}


}
