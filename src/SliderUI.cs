/*
 * A horizontal slider drawn as a GUITexture whose pixelInset width is the fill, laid out for a
 * 1280x720 reference and scaled to the current screen. Activate turns off the owning menuPane's
 * input, brightens the slider and sets bActive one frame later, which keeps the same frame's key
 * press that opened it from also closing it. Update then runs InputHandler each frame, growing or
 * shrinking the width by sliderSpeed pixels per unscaled second, clamped to barLength. Confirm or
 * back inputs call Deactivate, which restores the colour and hands input back to the pane.
 */
using UnityEngine;
using System.Collections;

public class SliderUI : MonoBehaviour {

	public menuPane mPane;

	public float sliderSpeed;
	public GUITexture sliderTexture;
	private Color origColor;

	public bool bActive;

	protected float barLength;
	protected float currentLength;
	protected float barRatio;

	protected GUITexture localTexture;

	protected float scaleWidth;
	protected float scaleHeight;
	protected Rect fillRect;
	protected Rect borderRect;
	protected float cachedBarLength;

	public virtual void Awake()
	{
		// Reference resolution is 1280x720, so a 1920x1080 screen gives a scale of 1.5 on both
		// axes.
		scaleWidth = Screen.width / 1280.0f;
		scaleHeight = Screen.height / 720.0f;
		localTexture = transform.GetComponent<GUITexture> ();
		Resize ();

		origColor = sliderTexture.color;

		// Zero means the unscaled width has not been captured yet; Resize, called just above,
		// normally fills it already.
		if (cachedBarLength == 0)
			cachedBarLength = sliderTexture.pixelInset.width;
		
		barLength = cachedBarLength * scaleWidth;
		// Reciprocal used by GetVolume and GetVibrance; a 200px bar at scale 1.5 gives barLength
		// 300 and barRatio 1/300.
		barRatio = 1 / barLength;
	}

	public virtual void Activate()
	{
		mPane.InputOff ();
		sliderTexture.color = origColor * 1.5f;
		StartCoroutine ("DelayOn");
	}
	public virtual void Deactivate()
	{
		bActive = false;
		sliderTexture.color = origColor;
		mPane.InputOn ();
	}

	void Update()
	{
		if (bActive) 
		{
			InputHandler ();
		}
	}

	public virtual void InputHandler()
	{
		if (Input.GetKey (KeyCode.LeftArrow)) 
		{
			// Time.unscaledDeltaTime keeps the slider speed independent of Time.timeScale.
			float newWidth = Mathf.Clamp(sliderTexture.pixelInset.width - (Time.unscaledDeltaTime * sliderSpeed),0,barLength);
			sliderTexture.pixelInset = new Rect (sliderTexture.pixelInset.x, sliderTexture.pixelInset.y, newWidth, sliderTexture.pixelInset.height);
			currentLength = sliderTexture.pixelInset.width;
		} 
		else if (Input.GetKey (KeyCode.RightArrow)) 
		{
			print (barLength);
			float newWidth = Mathf.Clamp(sliderTexture.pixelInset.width + (Time.unscaledDeltaTime * sliderSpeed),0,barLength);
			sliderTexture.pixelInset = new Rect (sliderTexture.pixelInset.x, sliderTexture.pixelInset.y, newWidth, sliderTexture.pixelInset.height);
			currentLength = sliderTexture.pixelInset.width;
		}

		if (Input.GetKeyDown (KeyCode.Return)) 
		{
			Deactivate ();
		}
		else if (Input.GetKeyDown(KeyCode.Escape))
		{
			Deactivate ();
		}

		// Analog path: the 0.2 dead zone ignores small stick drift, and the axis value scales the
		// speed, so a half-pushed stick moves at about half rate.
		if (Mathf.Abs(Input.GetAxis("Horizontal")) > 0.2f)
		{
			float newWidth = Mathf.Clamp(sliderTexture.pixelInset.width + (Time.unscaledDeltaTime * sliderSpeed * Input.GetAxis("Horizontal")),0,barLength);
			sliderTexture.pixelInset = new Rect (sliderTexture.pixelInset.x, sliderTexture.pixelInset.y, newWidth, sliderTexture.pixelInset.height);
			currentLength = sliderTexture.pixelInset.width;
		}

		if (Input.GetButtonDown ("B"))
		{
			Deactivate ();
		}
		else if (Input.GetButtonDown("A"))
		{
			Deactivate ();
		}
	}

	private IEnumerator DelayOn()
	{
		yield return new WaitForEndOfFrame();
		bActive = true;
	}

	/// <summary>
	/// Fill fraction of the current bar, from 0 to 1: a 150px fill on a 300px bar gives 0.5.
	/// </summary>
	public float GetVolume()
	{
		return (sliderTexture.pixelInset.width * barRatio);
	}
	/// <summary>
	/// Rebuilds both insets from the cached 1280x720 rects, so repeated calls do not compound the
	/// scaling.
	/// </summary>
	public virtual void Resize()
	{
		scaleWidth = Screen.width / 1280.0f;
		scaleHeight = Screen.height / 720.0f;

		if(cachedBarLength == 0)
			cachedBarLength = sliderTexture.pixelInset.width;

		barLength = scaleWidth * cachedBarLength;
		barRatio = 1 / barLength;

		// A zero width is taken as "not yet cached".
		if (fillRect.width == 0)
		{
			if (localTexture == null)
				localTexture = transform.GetComponent<GUITexture> ();

			fillRect = localTexture.pixelInset;  
		}
		if (borderRect.width == 0)
			borderRect = sliderTexture.pixelInset;
		

		localTexture.pixelInset = new Rect(scaleWidth * fillRect.x,scaleHeight * fillRect.y,scaleWidth * fillRect.width,scaleHeight * fillRect.height);
		// This sets sliderTexture's width to its scaled original width; subclasses apply the
		// stored setting afterwards.
		sliderTexture.pixelInset = new Rect(scaleWidth * borderRect.x,scaleHeight * borderRect.y,scaleWidth * borderRect.width,scaleHeight * borderRect.height);

	}
}
