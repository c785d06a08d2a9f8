/*
 * A SliderUI that edits GameMaster.gMaster.brightness on a 0 to 10 scale, writing it back on every
 * frame the fill changes rather than only on close. Activate fades an optional backdrop out and
 * Deactivate fades it back in, each stopping the opposite fade first so the two never fight over
 * one texture. Awake and Resize both set the fill from the stored brightness after the base class
 * has computed barLength.
 */
using UnityEngine;
using System.Collections;

public class VibranceSlider : SliderUI 
{
    public GUITexture backdrop;

	public override void Awake()
	{
		base.Awake ();
		// Initial fill from stored brightness; brightness 10 fills the bar, then the width is
		// capped at the bar length.
		float newWidth = Mathf.Clamp (GameMaster.gMaster.brightness * 0.1f * barLength, 0, barLength);
		sliderTexture.pixelInset = new Rect (sliderTexture.pixelInset.x, sliderTexture.pixelInset.y, newWidth, sliderTexture.pixelInset.height);
	}

	public override void InputHandler()
	{
		if (Input.GetKey (KeyCode.LeftArrow)) 
		{
			// Unlike the base class, every width change calls SetVibrance, so the brightness
			// follows the slider live.
			float newWidth = Mathf.Clamp(sliderTexture.pixelInset.width - (Time.unscaledDeltaTime * sliderSpeed),0,barLength);
			sliderTexture.pixelInset = new Rect (sliderTexture.pixelInset.x, sliderTexture.pixelInset.y, newWidth, sliderTexture.pixelInset.height);
			currentLength = sliderTexture.pixelInset.width;
			SetVibrance ();
		} 
		else if (Input.GetKey (KeyCode.RightArrow)) 
		{
			float newWidth = Mathf.Clamp(sliderTexture.pixelInset.width + (Time.unscaledDeltaTime * sliderSpeed),0,barLength);
			sliderTexture.pixelInset = new Rect (sliderTexture.pixelInset.x, sliderTexture.pixelInset.y, newWidth, sliderTexture.pixelInset.height);
			currentLength = sliderTexture.pixelInset.width;
			SetVibrance ();
		}
		
		if (Input.GetKeyDown (KeyCode.Return)) 
		{
			Deactivate ();
		}
		else if (Input.GetKeyDown(KeyCode.Escape))
		{
			Deactivate ();
		}

		// The stick moves the fill at a fixed rate however far it is pushed; 0.2 is the dead zone.
		if (Input.GetAxis("Horizontal") > 0.2f)
		{
			float newWidth = Mathf.Clamp(sliderTexture.pixelInset.width + (Time.unscaledDeltaTime * sliderSpeed),0,barLength);
			sliderTexture.pixelInset = new Rect (sliderTexture.pixelInset.x, sliderTexture.pixelInset.y, newWidth, sliderTexture.pixelInset.height);
			currentLength = sliderTexture.pixelInset.width;	
			SetVibrance ();
		}
		else if (Input.GetAxis("Horizontal") < -0.2f)
		{
			float newWidth = Mathf.Clamp(sliderTexture.pixelInset.width - (Time.unscaledDeltaTime * sliderSpeed),0,barLength);
			sliderTexture.pixelInset = new Rect (sliderTexture.pixelInset.x, sliderTexture.pixelInset.y, newWidth, sliderTexture.pixelInset.height);
			currentLength = sliderTexture.pixelInset.width;	
			SetVibrance ();
		}

		if (Input.GetButtonDown("A"))
		{
			Deactivate ();
		}
		else if (Input.GetButtonDown("B"))
		{
			Deactivate ();
		}
	}

	public float GetVibrance()
	{
		// Fill fraction times 10: a full bar gives 10, the scale stored brightness uses via the 0.1
		// factor.
		return (currentLength * barRatio * 10f);
	}

	private void SetVibrance()
	{
		// GetVibrance reads currentLength, which only the input branches above update.
		GameMaster.gMaster.SetBrightness (GetVibrance ());
	}


    private IEnumerator FadeOut()
    {
        // Alpha drops by 2 per unscaled second, so a fully opaque backdrop clears in about half a
        // second.
        while(backdrop.color.a > 0f)
        {
            backdrop.color = new Vector4(backdrop.color.r, backdrop.color.g, backdrop.color.b, backdrop.color.a - Time.unscaledDeltaTime * 2);
            yield return new WaitForEndOfFrame();
        }
    }

    private IEnumerator FadeIn()
    {
        while(backdrop.color.a < 1f)
        {
            backdrop.color = new Vector4(backdrop.color.r, backdrop.color.g, backdrop.color.b, backdrop.color.a + Time.unscaledDeltaTime * 2);
            yield return new WaitForEndOfFrame();
        }
    }

    public override void Activate()
    {
        base.Activate();
        StopCoroutine("FadeIn");
        if(backdrop != null)
            StartCoroutine("FadeOut");
    }

    public override void Deactivate()
    {
        base.Deactivate();
        StopCoroutine("FadeOut");
        if(backdrop != null)
            StartCoroutine("FadeIn");
    }

	public override void Resize()
	{
		base.Resize ();
		// Restores the fill from stored brightness after base.Resize reset the width: brightness 5
		// on a 300px bar gives 150px.
		sliderTexture.pixelInset = new Rect (sliderTexture.pixelInset.x, sliderTexture.pixelInset.y,barLength * (GameMaster.gMaster.brightness * 0.1f), sliderTexture.pixelInset.height);
	}
}
