/*
 * A menu slider whose fill width, scaled from a 1280x720 layout, is moved with the arrow keys or
 * the horizontal axis and read back by GetVolume as a value from 0 to 1. Activate takes input away
 * from the owning menuPane and, one fixed update later, lets Update poll input. Return, Escape, A
 * or B call Deactivate, which hands input back. Awake calls Resize before deriving barLength and
 * barRatio, so the ratio rests on the rescaled full length.
 */
using UnityEngine;
using System.Collections;

public class CSlider : MonoBehaviour {

	public menuPane mPane;
	public float sliderSpeed;
	public GUITexture sliderTexture;
	private Color origColor;
	public bool bActive = false;

	/// <summary>
	/// Full fill width in screen pixels, that is the unscaled width times scaleWidth. For example,
	/// at 1920 wide the scale is 1.5, so a width of 200 gives 300.
	/// </summary>
	protected float barLength;
	protected float currentLength;
	protected float barRatio;

	protected GUITexture localTexture;

	protected float scaleWidth;
	protected float scaleHeight;
	protected Rect fillRect;
	protected Rect borderRect;

	/// <summary>
	/// Unscaled full width, taken once from sliderTexture while it is still zero, so later rescales
	/// start from the layout value and not from a scaled one.
	/// </summary>
	protected float cachedBarLength;

	public virtual void Awake()
	{
		// Factors against the 1280x720 reference layout: at 1280 wide the factor is 1, and at 2560
		// wide it is 2.
		scaleWidth = Screen.width/1280.0f;
		scaleHeight = Screen.height/720.0f;

		localTexture = transform.GetComponent<GUITexture>();

		Resize();

		// Kept so Deactivate can undo the brightening that Activate applies.
		origColor = sliderTexture.color;

		if(cachedBarLength == 0)
		{
			cachedBarLength = sliderTexture.pixelInset.width;
		}

		barLength = cachedBarLength * scaleWidth;
		// With the 300 pixel bar above, barRatio is 1/300, so a width of 150 reads as 0.5 in
		// GetVolume.
		barRatio = 1 / barLength;
	}

	public virtual void Activate()
	{
		// The pane stops reading input while the slider owns the keys, and InputOn in Deactivate
		// restores it.
		mPane.InputOff();
		sliderTexture.color = origColor * 1.5f;
		// bActive turns true only after the next fixed update, so InputHandler does not read input
		// in the frame in which Activate ran.
		StartCoroutine("DelayOn");
	}

	public virtual void Deactivate()
	{
		bActive = false;
		sliderTexture.color = origColor;
		mPane.InputOn();
	}

	void Update()
	{
		if(bActive)
			InputHandler();
	}

	public virtual void InputHandler()
	{
		if(Input.GetKey(KeyCode.LeftArrow))
		{
			// The fill moves sliderSpeed pixels per second and is clamped to the range 0 to
			// barLength. For example, a speed of 200 and a deltaTime of 0.02 move it 4 pixels.
			float updatedWidth = Mathf.Clamp(sliderTexture.pixelInset.width - Time.deltaTime * sliderSpeed, 0, barLength);
			sliderTexture.pixelInset = new Rect (sliderTexture.pixelInset.x, sliderTexture.pixelInset.y, updatedWidth, sliderTexture.pixelInset.height);
			currentLength = sliderTexture.pixelInset.width;
		}
		else if(Input.GetKey(KeyCode.RightArrow))
		{
			print (barLength);
			float updatedWidth = Mathf.Clamp(sliderTexture.pixelInset.width + Time.deltaTime * sliderSpeed, 0, barLength);
			sliderTexture.pixelInset = new Rect (sliderTexture.pixelInset.x, sliderTexture.pixelInset.y, updatedWidth, sliderTexture.pixelInset.height);
			currentLength = sliderTexture.pixelInset.width;
		}

		if(Input.GetKeyDown(KeyCode.Return))
		{
			Deactivate();
		}
		
		else if(Input.GetKeyDown(KeyCode.Escape))
		{
			Deactivate();
		}

		// Stick values within 0.2 of centre are ignored. Past that, the axis value scales the
		// step, so half tilt moves the fill at half speed.
		if(Mathf.Abs(Input.GetAxis("Horizontal")) > .2f)
		{
			float updateWidth = Mathf.Clamp(sliderTexture.pixelInset.width + Time.deltaTime * sliderSpeed* Input.GetAxis("Horizontal"), 0, barLength);
			sliderTexture.pixelInset = new Rect (sliderTexture.pixelInset.x, sliderTexture.pixelInset.y, updateWidth, sliderTexture.pixelInset.height);
			currentLength = sliderTexture.pixelInset.width;
		}

		// The gamepad A and B buttons also end editing and keep the current fill.
		if(Input.GetButtonDown("B"))
		{
			Deactivate();
		}
		else if(Input.GetButtonDown("A"))
		{
			Deactivate();
		}
	}

	IEnumerator DelayOn()
	{
		yield return new WaitForFixedUpdate();
		bActive = true;
	}

	/// <summary>
	/// The fill the bar shows, whether or not the player has moved it.
	/// </summary>
	public float GetVolume()
	{
		return sliderTexture.pixelInset.width * barRatio;
	}

	/// <summary>
	/// Resizes both textures from rects captured on the first call. A rect whose x is zero is
	/// treated as not yet captured.
	/// </summary>
	public virtual void Resize()
	{
		scaleWidth = Screen.width/1280.0f;
		scaleHeight = Screen.height/720.0f;

		// Awake runs this method before its own check, so the cached width comes from the unscaled
		// inset.
		if(cachedBarLength == 0)
		{
			cachedBarLength = sliderTexture.pixelInset.width;
		}
		barLength = scaleWidth * cachedBarLength;

		if(fillRect.x == 0)
		{
			if(localTexture == null)
				localTexture = transform.GetComponent<GUITexture>();

			fillRect =localTexture.pixelInset;
		}
		if(borderRect.x == 0)
		{
			borderRect = sliderTexture.pixelInset;
		}

		// Each call rebuilds the insets from the stored rects, so repeated calls never compound
		// the scale. It also resets the fill to the stored border width.
		localTexture.pixelInset = new Rect (scaleWidth*fillRect.x, scaleHeight*fillRect.y, scaleWidth*fillRect.width, scaleHeight*fillRect.height);
		sliderTexture.pixelInset = new Rect (scaleWidth*borderRect.x, scaleHeight*borderRect.y, scaleWidth*borderRect.width, scaleHeight*borderRect.height);
	}
}
