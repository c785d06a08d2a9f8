/*
 * Fades a float shader property on this renderer's material up to 1, holds it, then fades it back
 * down, in 0.1-second steps.
 */
using UnityEngine;
using System.Collections;

public class FadeMaterial : MonoBehaviour {

	public string shaderProperty;
	
	private float colorDecay;
	public bool bActive;
	private bool bFadeIn;
	private bool bFadeOut;

	IEnumerator FadeOut () {
		while (bFadeOut) {
			float emission = GetComponent<Renderer>().material.GetFloat (shaderProperty);
			
			emission -= colorDecay;
			GetComponent<Renderer>().material.SetFloat (shaderProperty, emission);
			if (emission <= 0) {
				bFadeOut = false;
			}

			yield return new WaitForSeconds (0.1f);
		}
	}

	IEnumerator FadeIn () {
		while (bFadeIn) {
			float emission = GetComponent<Renderer>().material.GetFloat (shaderProperty);
			
			emission += colorDecay * 3;
			GetComponent<Renderer>().material.SetFloat (shaderProperty, emission);
			if (emission >= 1) {
				bFadeIn = false;
				// The property holds at full value for two seconds before the fade-out starts.
				yield return new WaitForSeconds (2);
				bFadeOut = true;
				StartCoroutine ("FadeOut");
			}
			
			yield return new WaitForSeconds (0.1f);
		}
	}
	
	void Update () {
		// Setting bActive, for example in the inspector, runs one five-second activation and
		// clears itself.
		if(bActive) {
			bActive = false;
			Activate (5);
		}
	}
	
	public void Activate (float timeSeconds) {
		// Steps are sized so that fading out lasts timeSeconds. With 5, colorDecay is 0.02, so
		// fading out from 1 takes 50 steps and fading in, at three times the rate, takes 17.
		colorDecay = 1 / (timeSeconds * 10);
		bFadeIn = true;
		StartCoroutine ("FadeIn");
	}

	public void Reset () {
		
	}
}
