/*
 * Holds the public steps of the ending cutscene; each one turns on an effect, animator, sound or
 * music. Start sets "bStart" on every character animator. Credits fades the screen to black and
 * waits for the fade to end. It then spawns the credits prefab, disables the back screen and
 * pauses the music through its CreditsScroll.
 */
using UnityEngine;
using System.Collections;

public class EndCutsceneHandler : MonoBehaviour
{
		public GameObject credits;
		public GameObject crystalGlow;
		public Animator crystalAnim;
		public Animator[] charactersAC;
		public GameObject crystalRays;
		public ParticleSystem deathRing;
		public GameObject particleBlast;
		public GameObject beamBlast;
		public AudioSource aSource;
		public LevelMusic lMusic;

		void Start ()
		{
				foreach (var character in charactersAC) {
						character.SetBool ("bStart", true);
				}
		}

		public void StopDeathRing ()
		{
				// The emission module is a struct view onto the particle system. Setting its rate
				// to zero stops new particles, while the existing ones live out their lifetime.
				ParticleSystem.EmissionModule emis = deathRing.emission;
				emis.rateOverTime = 0;
		}

		public void EnableCrystalRays ()
		{
				crystalRays.SetActive (true);
		}

		public void Blast ()
		{
				particleBlast.SetActive (true);
		}

		public void BeamBlast ()
		{
				beamBlast.SetActive (true);
		}

		public void TransformCrystal ()
		{
				crystalAnim.enabled = true;
		}

		public void CrystalAura ()
		{
				crystalGlow.SetActive (true);
		}

		public void Credits ()
		{
				GameMaster.gMaster.FadeToBlack ();
				StartCoroutine ("LoadCredits");
		}

		IEnumerator LoadCredits ()
		{
				while (GameMaster.gMaster.bFading) {
						yield return new WaitForEndOfFrame ();
				}
				CreditsScroll cs = Instantiate (credits, Vector3.zero, Quaternion.identity).GetComponent<CreditsScroll> ();
				GameMaster.gMaster.BackScreenDisable ();
				cs.PauseMusic ();
		}

		public void CrystalSound ()
		{
				aSource.volume = GameMaster.gMaster.sfxVol;
				aSource.Play ();
		}

		public void PlayMusic ()
		{
				lMusic.Play ();
		}
}
