/*
 * Controls a full-screen GUITexture overlay used for screen fades. Public methods set the
 * overlay's colour and alpha, then start Fade, which waits in real time and calls Fader each step
 * until alpha reaches its target. FadePingPong runs an opaque-then-clear cycle. When bFadeIn is
 * true the overlay clears and the scene appears; when false the overlay turns opaque. The local
 * bFading flag ends the loops, while GameMaster.gMaster.bFading is what other scripts wait on.
 */
using UnityEngine;
using System.Collections;

public class FadeScreen : MonoBehaviour {

	public float speed;
	public bool bFadeIn;
	public GUITexture fadeTexture;
	/// <summary>
	/// Captured at Start so that SetDefaultSpeed can restore it after SetSpeed.
	/// </summary>
	private float defaultSpeed;
	public bool bFading;
	private int iDelay;
	
	private bool bPingPong;

	void Start () {
		defaultSpeed = speed;

		fadeTexture.pixelInset = new Rect (Screen.width * -.5f, Screen.height * -.5f, Screen.width, Screen.height);
		fadeTexture.pixelInset = new Rect (Screen.width * -.5f, Screen.height * -.5f, Screen.width, Screen.height);
	}

	IEnumerator Fade () {
		GameMaster.gMaster.bFading = true;
		if(fadeTexture.texture.width != Screen.width) {
			fadeTexture.pixelInset = new Rect (-Screen.width/2, -Screen.height/2, Screen.width, Screen.height);
		}
		// Real-time waits keep the fade running even while the game's time scale is zero.
		yield return new WaitForSecondsRealtime (iDelay);
		while(bFading) {
			yield return new WaitForSecondsRealtime(Time.unscaledDeltaTime);
			Fader();
		}
	}

	IEnumerator FadePingPong () {
		if(fadeTexture.texture.width != Screen.width) {
			fadeTexture.pixelInset = new Rect (-Screen.width/2, -Screen.height/2, Screen.width, Screen.height);
		}
		fadeTexture.enabled = true;
		bFading = true;
		fadeTexture.color = new Color (fadeTexture.color.r, fadeTexture.color.g, fadeTexture.color.b, 0);
		bFadeIn = false;
		bPingPong = true;
		while(bFading) {
			yield return new WaitForSecondsRealtime(Time.unscaledDeltaTime);
			Fader();
		}

		// Holds the opaque overlay for a quarter second before clearing it.
		yield return new WaitForSecondsRealtime(0.25f);
		bFading = true;
		bFadeIn = true;
		while(bFading) {
			yield return new WaitForSecondsRealtime(Time.unscaledDeltaTime);
			Fader();
		}
		// bPingPong stays true through the clearing half, so Fader leaves the overlay enabled at
		// zero alpha.
		bPingPong = false;
	}

	public void FadeInColor (Vector4 color) {
		fadeTexture.color = color;
	}

	public void FadeIn () {
		GameMaster.gMaster.EnableExtraCam ();

		iDelay = 0;
		fadeTexture.enabled = true;
		bFadeIn = true;
		bFading = true;
		fadeTexture.color = new Color (fadeTexture.color.r, fadeTexture.color.g, fadeTexture.color.b, 1);
		StartCoroutine ("Fade");
	}

	public void FadeIn(int delay) {
		GameMaster.gMaster.EnableExtraCam ();

		iDelay = delay;
		fadeTexture.enabled = true;
		bFadeIn = true;
		bFading = true;
		fadeTexture.color = new Color (fadeTexture.color.r, fadeTexture.color.g, fadeTexture.color.b, 1);
		StartCoroutine ("Fade");
	}

	public void FadeToWhite () {
		WhiteZero ();
		GameMaster.gMaster.bFading = true;
		FadeOut ();
	}

	public void FadeToBlack () {
		GameMaster.gMaster.EnableExtraCam ();

		// BlackZero sets alpha to zero first, so the guard in FadeOut lets the fade start.
		BlackZero();
		GameMaster.gMaster.bFading = true;
		FadeOut ();
	}

	public void FadeToBlackZero () {
		GameMaster.gMaster.EnableExtraCam ();

		BlackZero();
		GameMaster.gMaster.bFading = true;
		FadeOut ();
	}
	
	public void FadeOut () {
		// Does nothing when the overlay is already fully opaque; otherwise the fade restarts from
		// zero alpha.
		if(fadeTexture.color.a < 1) {
			GameMaster.gMaster.EnableExtraCam ();
			
			iDelay = 0;
			fadeTexture.enabled = true;
			bFadeIn = false;
			bFading = true;
			fadeTexture.color = new Color (fadeTexture.color.r, fadeTexture.color.g, fadeTexture.color.b, 0);
			StartCoroutine ("Fade");
		}
	}

	public void FadeOut (int delay) {
		if(fadeTexture.color.a < 1) {
			GameMaster.gMaster.EnableExtraCam ();
			
			iDelay = delay;
			fadeTexture.enabled = true;
			bFadeIn = false;
			bFading = true;
			fadeTexture.color = new Color (fadeTexture.color.r, fadeTexture.color.g, fadeTexture.color.b, 0);
			StartCoroutine ("Fade");
		}
	}

	void Fader () {
		Vector4 newColor;
		// Clearing lowers alpha by 0.8 times speed per step, and turning opaque raises it by
		// speed. With speed 0.1, clearing from 1 ends after 13 steps (-0.04, clamped to 0), and
		// turning opaque from 0 ends after about 11.
		if (bFadeIn) {
			newColor = new Vector4(fadeTexture.color.r, 
			                           fadeTexture.color.g,
			                           fadeTexture.color.b, 
			                           fadeTexture.color.a - (speed * 0.8f));
			if (newColor.w <= 0) {
				newColor.w = 0;
				bFading = false;
				GameMaster.gMaster.bFading = false;
				// A finished clear also unpauses the game through GameMaster, so a fade-in doubles
				// as the end of a pause.
				GameMaster.gMaster.UnPauseGameLite ();
				GameMaster.gMaster.bPause = false;
				if(!bPingPong) {
					fadeTexture.enabled = false;
				}
			}
			fadeTexture.color = newColor;
		} else {
			newColor = new Vector4(fadeTexture.color.r, 
			                           fadeTexture.color.g,
			                           fadeTexture.color.b, 
			                           fadeTexture.color.a + speed);
			// Uses > 1, so alpha must overshoot before it is clamped and the fade is marked done.
			if(newColor.w > 1) {
				newColor.w = 1;
				bFading = false;
				GameMaster.gMaster.bFading = false;
			}
			fadeTexture.color = newColor;
		}
	}

	public void White () {
		GameMaster.gMaster.EnableExtraCam ();
		fadeTexture.color = Color.white;
	}

	public void WhiteZero () {
		GameMaster.gMaster.EnableExtraCam ();

		fadeTexture.color = new Color (1, 1, 1, 0);
	}

	public void Black () {
		fadeTexture.enabled = true;
		fadeTexture.color = new Vector4 (0, 0, 0, 1);
	}

	public void BlackTransparent () {
		fadeTexture.enabled = true;
		fadeTexture.color = new Vector4 (0, 0, 0, 0);
	}

	public void BlackZero () {
		fadeTexture.enabled = true;
		fadeTexture.color = new Vector4 (0, 0, 0, 0);
	}

	public void Clear () {
		fadeTexture.color = new Vector4 (0, 0, 0, 0);
	}

	public void SetDefaultSpeed () {
		speed = defaultSpeed;
	}

	public void SetSpeed (float fSpeed) {
		speed = fSpeed;
	}

	public void PingPong () {
		White ();
		StartCoroutine ("FadePingPong");
	}

	public void HalfVisibility () {
		fadeTexture.gameObject.layer = 0;
		fadeTexture.enabled = true;
		fadeTexture.color = new Vector4 (0, 0, 0, .36f);
	}

	public void Resize () {
		// Adds 4 pixels to each dimension and centres the rectangle. On a 1920-wide screen x is
		// 1924 / -2 = -962, two pixels past each edge.
		fadeTexture.pixelInset = new Rect ((Screen.width + 4) / -2, (Screen.height + 4) / -2, Screen.width + 4, Screen.height + 4);
	}
}
