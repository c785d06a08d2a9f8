/*
 * Drives the ending sequence. Start moves audio from the game camera to this object's own listener
 * and starts its clip. Public methods fade in the end text, fade the screen to black before
 * spawning the credits, and enable the characters. Separate coroutines grow and shrink the portal
 * and tint its aura over frame time. Timing against the screen fade relies on
 * GameMaster.gMaster.bFading.
 */
using UnityEngine;
using System.Collections;

public class EndGameHandler : MonoBehaviour {
	public AudioListener aListener;
	private AudioSource aSource;
	public Transform[] characters;
	public Transform portal;
	public MeshRenderer portalAura;
	public GUIText theEnd;
	public GameObject credits;


	// Use this for initialization
	void Start () {
		aSource = GetComponent <AudioSource>();
		aSource.volume = 1;
		GameMaster.gMaster.DeactivateCamAudio();
		aListener.enabled = true;
		theEnd.color = new Color(theEnd.color.r, theEnd.color.g, theEnd.color.b, 0);
		GameObject endGame = GameObject.FindGameObjectWithTag("EndGame");
		if (endGame) {
			Destroy (endGame);
		}
		aSource.Play ();
	}
	
	public void ShowEnd () {
		StartCoroutine ("FadeInText");
	}

	IEnumerator FadeInText () {
		theEnd.enabled = true;
		// Alpha rises by the frame time each frame, so the text reaches full opacity after about
		// one second; the last step can carry alpha slightly above 1, which ends the loop.
		while (theEnd.color.a < 1) {
			theEnd.color = new Color (theEnd.color.r, theEnd.color.g, theEnd.color.b, theEnd.color.a + Time.deltaTime);
			yield return new WaitForEndOfFrame ();
		}
	}

	public void LoadWorldMap () {
		GameMaster.gMaster.FadeToBlack ();
	}

	public void FadeOut() {
		StartCoroutine ("FadeOutStuff");
	}

	IEnumerator FadeOutStuff () {
		GameMaster.gMaster.FadeToBlack ();
		// Polls every frame until GameMaster clears bFading, so the credits are spawned only after
		// the fade to black completes.
		while (GameMaster.gMaster.bFading) {
			yield return new WaitForEndOfFrame();
		}
		GameMaster.gMaster.bScoreCard = true;		//Activate level scorecard pop up

		GameObject gob = Instantiate (credits, Vector3.zero, Quaternion.identity);
		gob.GetComponent <CreditsScroll>().bEnd = true;
	}

	public void ActivateCharacter1 () {
		foreach (Transform trans in characters) {
			trans.gameObject.SetActive (true);
		}
	}

	IEnumerator InitialPortal () {
		// Grows x and y by the frame time and z twice as fast, so from zero scale x reaches 0.08
		// in about 0.08 seconds.
		while (portal.localScale.x < 0.08f) {
			yield return new WaitForEndOfFrame();
			portal.localScale += new Vector3 (Time.deltaTime, Time.deltaTime, Time.deltaTime * 2);
		}
	}

	IEnumerator FinalPortal () {
		while (portal.localScale.x < 0.16f) {
			yield return new WaitForEndOfFrame();
			portal.localScale += new Vector3 (Time.deltaTime * 0.5f, Time.deltaTime * 0.5f, 0f);
		}
	}

	IEnumerator ShrinkPortal () {
		while (portal.localScale.x > 0f) {
			yield return new WaitForEndOfFrame();
			portal.localScale -= new Vector3 (Time.deltaTime, Time.deltaTime, Time.deltaTime * 2);
		}
	}

	IEnumerator FadeInAura () {
		// Reading material gives this renderer its own instance, so the tint change does not reach
		// other renderers that share the material.
		Material portalMat = portalAura.material;
		while (portalMat.GetColor ("_TintColor").a < 0.5f) {
			portalMat.SetColor ("_TintColor", new Color(portalMat.GetColor ("_TintColor").r, 
			                             portalMat.GetColor ("_TintColor").g, 
			                             portalMat.GetColor ("_TintColor").b, 
			                             portalMat.GetColor ("_TintColor").a + Time.deltaTime));

			yield return new WaitForEndOfFrame();
		}
	}
}
