/*
 * Runs the intro cutscene. It registers itself with GameMaster in Awake, and StartCutscene starts
 * the animators, comet, camera animator and music change. Its other public methods switch
 * individual effects on at later steps. From one second after the start, holding any key fills a
 * counter; past the threshold the screen and music fade and a new game begins. LoadGame reaches
 * the same NewGame call with a longer fade.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class IntroHandler : MonoBehaviour {
	
	public Animator[] acControllers;
	public Animator camAC;
	
	public GameObject comet;
	public LevelMusic lMusic;
	public AudioClip[] sfx;
	public GameObject dustCloud;
	public Animation flower;
	public GameObject pulse;
	
	public GameObject overShadow;
	public float fadeRate;
	public MeshRenderer crystalMesh;
	private Material raysMat;
	private Material crystalMat;

	public MeshRenderer rays;
	public MeshRenderer darkcrystal;

	/// <summary>
	/// Stays false until DelayInput sets it one second after StartCutscene, so key presses before
	/// then do not count toward a skip.
	/// </summary>
	private bool bListen;
	public AudioSource aSource;
	void Awake(){
		GameMaster.gMaster.RegisterCutsceneHandler(this);
		raysMat = rays.material;
		crystalMat = crystalMesh.material;
	}

	public GameObject skipText;
	/// <summary>
	/// Grows by 1.5 per second of held input and is never reduced, so separate presses add up.
	/// Passing 3 takes 2 seconds of holding.
	/// </summary>
	private float holding;

	private bool bSkip;
	// Update is called once per frame
	void Update () {
		if(Input.anyKey && bListen){
			holding+= Time.deltaTime * 1.5f;

			if(!skipText.activeSelf){
				skipText.SetActive(true);
			}
		}
		// bSkip makes this fire only once, and clearing bListen stops any further accumulation.
		if(holding > 3.0f && !bSkip){
			bListen = false;
			bSkip = true;

			skipText.SetActive(false);
			StartCoroutine("Skip");
		}
	}

	IEnumerator Skip(){
		GameMaster.gMaster.FadeOut();
		lMusic.FadeOut();
		yield return new WaitForSeconds(1);
		GameMaster.gMaster.NewGame();
	}

	public void AllowInput(){
		StartCoroutine("DelayInput");
	}

	IEnumerator DelayInput(){
		yield return new WaitForSeconds(1);
		bListen = true;
	}

	public void CloseFlower(){
		flower.Play("CloseAnim");
	}

	IEnumerator FadeCrystal(){
		while(crystalMat.GetFloat("_ReflectionIntensity") > 0)
		{
			crystalMat.SetFloat("_ReflectionIntensity",crystalMat.GetFloat("_ReflectionIntensity") -fadeRate * Time.deltaTime);
			crystalMat.color = Vector4.Lerp(crystalMat.color,Color.black, Time.deltaTime * fadeRate);
			yield return new WaitForEndOfFrame();
		}
	}

	IEnumerator FadeRays(){
		while(raysMat.GetFloat("_EmissionIntensity") > 0)
		{
			raysMat.SetFloat("_EmissionIntensity",raysMat.GetFloat("_EmissionIntensity") -fadeRate * Time.deltaTime);
			yield return new WaitForEndOfFrame();
		}
	}

	public void GrowVeins(){
		StartCoroutine("GrowDarkCrystal");
	}

	IEnumerator GrowDarkCrystal(){
		while(darkcrystal.material.GetFloat("_Cutoff") < 1)
		{
			// _Cutoff rises 0.1 per second, so a sweep from 0 to 1 takes about 10 seconds. The
			// loop stops once it reaches 1.
			darkcrystal.material.SetFloat("_Cutoff",darkcrystal.material.GetFloat("_Cutoff") + Time.deltaTime * .1f );
			yield return new WaitForEndOfFrame();
		}
	}

	public void ActivatePulse(){
		pulse.SetActive(true);
	}


	public void ActivateOverShadow(){
		overShadow.SetActive(true);
	}

	public void ActivateDustCloud(){
		dustCloud.SetActive(true);
	}
	public void DeathImpact(){
		// spatialBlend is set to 0 (2D) for this call and set back to 1 (fully 3D) right after.
		// The clip volume is scaled by the global sfxVol.
		aSource.spatialBlend = 0;
		aSource.PlayOneShot(sfx[0],aSource.volume * GameMaster.gMaster.sfxVol);
		aSource.spatialBlend = 1.0f;
	}

	public void StartCutscene(){
		AllowInput();

		foreach(Animator ac in acControllers){
			ac.SetBool("bStart",true);
		}
		comet.SetActive(true);
		
		camAC.enabled = true;

		StartCoroutine("DelayMusicTransition");
	}

	IEnumerator DelayMusicTransition(){
		yield return new WaitForSeconds(0.25f);
		lMusic.DisableLoop();
		// sfx[1] is passed as the new music track, so sfx needs at least two entries.
		lMusic.FadeInTrack(sfx[1]);
	}
	
	public void LoadGame(){
		StartCoroutine("DelayLoadGame");
	}

	/// <summary>
	/// The music fade starts 0.5 s before the screen fade, and NewGame runs 2 s after that, 2.5 s
	/// in total.
	/// </summary>
	IEnumerator DelayLoadGame(){
		lMusic.FadeOut();
		yield return new WaitForSeconds(0.5f);
		GameMaster.gMaster.FadeOut();
		yield return new WaitForSeconds(2f);
		GameMaster.gMaster.NewGame();
	}
}
