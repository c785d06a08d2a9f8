/*
 * Drives the intro cutscene. Public methods are called at steps of the sequence to turn objects on
 * and off, switch grass tiling, advance camera takes, and cross-fade from level music to cutscene
 * music. Once AllowInput has run, holding any key shows a pulsing prompt. After about two seconds
 * of held keys, it fades out and starts a new game.
 */
using UnityEngine;
using System.Collections;

public class IntroCutscene : MonoBehaviour
{
		public float cutsceneVol;
		public AudioListener aListener;
		public AudioSource levelMusic;
		public AudioSource cutsceneMusic;
		public AudioClip attackMusic;
		public MeshRenderer title;
		public GUIText gText;
		public GameObject deathClouds;
		public GameObject[] characters;
		public SkinnedMeshRenderer guluck1;
		public MeshRenderer grassFloor;
		public GameObject dust;
		public GameObject gOne;
		public GameObject gThree;
		public Animation camAnim;
		public SkinnedMeshRenderer ulizini;
		public SkinnedMeshRenderer squish;
		public SkinnedMeshRenderer flower;
		public Animation flowerAnim;
		public GameObject meteor;
		public int index;

		private bool bActive;
		private bool bFadeIn;
		private float holding;
		private bool bSkip;
		private bool bListen;
	
		/// <summary>
		/// Turns off this listener and zeroes the cutscene music until StartCutscene brings them
		/// in. Index starts at 1, so after StartCutscene plays "Take01", the first PlayClip plays
		/// "Take02".
		/// </summary>
		void Awake ()
		{
				aListener.enabled = false;
				if (gText != null) {
						gText.pixelOffset = new Vector2 (0.0f, -(Screen.height / 2) + 10);
				}
				cutsceneMusic.volume = 0f;
				index = 1;
				GameMaster.gMaster.CutsceneCam ();
		}

		IEnumerator PulseText ()
		{
				while (GameMaster.gMaster.bLoading) {
						yield return new WaitForEndOfFrame ();
				}
				gText.enabled = true;
				// Alpha ramps at 1.5 per second between 0 and 1, so each half of a pulse takes
				// about two thirds of a second. The loop repeats while bActive stays set.
				while (bActive) {
						if (bFadeIn) {
								gText.color = new Vector4 (gText.color.r, gText.color.g, gText.color.b, gText.color.a + Time.deltaTime * 1.5f);
								if (gText.color.a >= 1) {
										bFadeIn = false;
								}
						} else {
								gText.color = new Vector4 (gText.color.r, gText.color.g, gText.color.b, gText.color.a - Time.deltaTime * 1.5f);
								if (gText.color.a <= 0) {
										bFadeIn = true;
								}
						}
						yield return new WaitForFixedUpdate ();
				}
		}

		void Update ()
		{
				if (Input.anyKey && bListen) {
						// Holding adds 1.5 per second, so the threshold of 3 is reached after two
						// seconds. It adds up across separate presses because nothing here resets
						// it.
						holding += Time.deltaTime * 1.5f;
						if (!bActive) {
								ActivateMessage ();
						}
				}
				if (holding > 3 && !bSkip) {
						bSkip = true;
						StartCoroutine ("Skip");
				}
		}

		IEnumerator Skip ()
		{
				// The one-second wait gives the screen and music fades time to run before the new
				// game loads.
				GameMaster.gMaster.FadeOut ();
				StartCoroutine ("MusicEnding");
				gText.enabled = false;
				yield return new WaitForSeconds (1.0f);
				GameMaster.gMaster.NewGame ();
		}

		IEnumerator MusicEnding ()
		{
				while (cutsceneMusic.volume > 0.0f) {
						cutsceneMusic.volume -= Time.deltaTime;
						yield return new WaitForEndOfFrame ();
				}
		}

		public void ActivateMessage ()
		{
				gText.enabled = true;
				bActive = true;
				StartCoroutine ("PulseText");
		}

		public void AllowInput ()
		{
				bListen = true;
		}

		public void HideUlizini ()
		{
				ulizini.enabled = false;
		}

		public void UnHideUlizini ()
		{
				ulizini.enabled = true;
		}

		public void FadeFlower ()
		{
				// Starts the rim glow at 20 so it can decay toward 1 while the cutout shrinks.
				flower.material.SetFloat ("_RimIntensity", 20);
				StartCoroutine ("FadeInFlower");
		}

		public void EnableFlower ()
		{
				flower.enabled = true;
		}

		public void CloseFlower ()
		{
				flowerAnim.Play ();
		}

		IEnumerator FadeInFlower ()
		{
				Material tempMat = flower.material;
				// Cutoff falls by 1 per second and rim intensity by 20 per second, held at a floor
				// of 1. From 20, the rim reaches that floor after 0.95 seconds.
				while (tempMat.GetFloat ("_Cutoff") > 0) {
						tempMat.SetFloat ("_Cutoff", tempMat.GetFloat ("_Cutoff") - Time.deltaTime);
						tempMat.SetFloat ("_RimIntensity", tempMat.GetFloat ("_RimIntensity") - (Time.deltaTime * 20));
						if (tempMat.GetFloat ("_RimIntensity") < 1) {
								tempMat.SetFloat ("_RimIntensity", 1);
						}
						yield return new WaitForEndOfFrame ();
				}
		}

		public void ActivateMeteor ()
		{
				meteor.SetActive (true);
		}

		public void PlayClip ()
		{
				// Incrementing first makes takes run from "Take02" upward. Indexes below 10 are
				// zero-padded, so 9 gives "Take09" and 10 gives "Take10".
				index++;
				string indexString;
				if (index < 10) {
						indexString = "Take0" + index;
				} else {
						indexString = "Take" + index;
				}
				camAnim.Play (indexString);
		}

		public void ActivateDust ()
		{
				dust.SetActive (true);
		}

		public void ActivateGOne ()
		{
				gOne.SetActive (true);
		}

		public void ActivateGThree ()
		{
				gThree.SetActive (true);
		}

		public void NormalGrass ()
		{
				grassFloor.material.mainTextureScale = new Vector2 (10, 10);
		}

		public void DetailGrass ()
		{
				grassFloor.material.mainTextureScale = new Vector2 (40, 60);
		}

		public void HideGuluck ()
		{
				guluck1.enabled = false;
		}

		public void FadeIn ()
		{
				GameMaster.gMaster.FadeIn ();
		}

		public void FadeOut ()
		{
				GameMaster.gMaster.FadeOut ();
		}

		public void LoadMainGame ()
		{
				StartCoroutine ("DelayLoadGame");
		}

		IEnumerator DelayLoadGame ()
		{
				yield return new WaitForSeconds (1f);
				GameMaster.gMaster.NewGame ();
		}
	
		public void Play ()
		{
				StartCoroutine ("StartCutscene");
		}

		IEnumerator StartCutscene ()
		{
				// Fades out and back in, waiting on the game master's bFading flag after each
				// fade. Only then does it switch audio listeners and start the first camera take.
				GameMaster.gMaster.FadeOut ();
				while (GameMaster.gMaster.bFading) {
						yield return new WaitForEndOfFrame ();
				}
				GameMaster.gMaster.FadeIn ();
				while (GameMaster.gMaster.bFading) {
						yield return new WaitForEndOfFrame ();
				}
				GameMaster.gMaster.DeactivateCamAudio ();
				aListener.enabled = true;
				// With looping off, the level music can end. FadeOutMusic also disables its source
				// once the volume reaches zero.
				levelMusic.loop = false;
				StartCoroutine ("FadeOutMusic");
				StartCoroutine ("FadeInMusic");
				camAnim.Play ("Take01");
				foreach (var character in characters) {
						character.SetActive (true);
				}
		}

		IEnumerator FadeOutMusic ()
		{
				while (levelMusic.volume > 0.0f) {
						levelMusic.volume -= Time.deltaTime * 2;
						yield return new WaitForEndOfFrame ();
				}
				levelMusic.enabled = false;
		}
	
		IEnumerator FadeInMusic ()
		{
				cutsceneMusic.Play ();
				// Rises at 2 per second until it reaches the player's music volume scaled by
				// cutsceneVol.
				while (cutsceneMusic.volume < GameMaster.gMaster.musicVol * cutsceneVol) {
						cutsceneMusic.volume += Time.deltaTime * 2;
						yield return new WaitForEndOfFrame ();
				}
		}

		public void PlayAttackMusic ()
		{
				cutsceneMusic.clip = attackMusic;
				cutsceneMusic.Play ();
		}

		public void DeathClouds ()
		{
				deathClouds.SetActive (true);
		}

		IEnumerator FadeTitle ()
		{
				while (title.material.GetFloat ("_HeadVis") > 0) {
						title.material.SetFloat ("_HeadVis", title.material.GetFloat ("_HeadVis") - Time.deltaTime);
						yield return new WaitForEndOfFrame ();
				}
		}
}
