/*
 * A key-binding menu entry that scales two background textures to the screen and tracks which
 * side, left or right, is picked. InputHandler sets bLeft from A/D or the arrow keys, or from a
 * horizontal stick push; AssignKey then routes to PrimaryAssign for left or SecondaryAssign for
 * right, each switching on buttonType.
 */
using UnityEngine;

public class UserInputHandler : MonoBehaviour 
{
	public string buttonType;

	public GUITexture background1;
	public GUITexture background2;
	private Rect origBG1;
	private Rect origBG2;

	private bool bAnalog;
	private bool bLeft;
	
	void Awake()
	{
		origBG1 = background1.pixelInset;
		origBG2 = background2.pixelInset;
	}

	void InputHandler()
	{
		if (Input.GetKeyDown(KeyCode.A) || Input.GetKeyDown(KeyCode.LeftArrow))
		{
			bLeft = true;
		}
		else if (Input.GetKeyDown(KeyCode.D) || Input.GetKeyDown(KeyCode.RightArrow))
		{
			bLeft = false;
		}

		// bAnalog acts as a latch: one stick push past 0.2 flips the side once, and only returning
		// inside the dead zone re-arms it.
		if (Input.GetAxis("Horizontal") > 0.2f && bAnalog)
		{
			bLeft = false;
			bAnalog = false;
		}
		else if (Input.GetAxis("Horizontal") < -0.2f && bAnalog)
		{
			bLeft = true;
			bAnalog = false;
		}
		else if (Mathf.Abs(Input.GetAxis("Horizontal")) < 0.2f)
		{
			bAnalog = true;
		}
	}

	public void Resize()
	{
		//Fixes this since it's deleting the original frame when called again.
		if (origBG1.width == 0)
			origBG1 = background1.pixelInset;

		if (origBG2.width == 0)
			origBG2 = background2.pixelInset;

		// Scales from the saved reference rects, not the current insets, so repeat calls do not
		// compound.
		float scaleWidth = Screen.width / 1280.0f;
		float scaleHeight = Screen.height / 720.0f;

		background1.pixelInset = new Rect(origBG1.x * scaleWidth,origBG1.y * scaleHeight,origBG1.width * scaleWidth,origBG1.height * scaleHeight);
		background2.pixelInset = new Rect(origBG2.x * scaleWidth,origBG2.y * scaleHeight,origBG2.width * scaleWidth, origBG2.height * scaleHeight);
	}

	void AssignKey()
	{
		if (bLeft)
			PrimaryAssign ();
		else
			SecondaryAssign ();
	}
	void PrimaryAssign()
	{
		switch (buttonType)
		{
		case "Jump":
			break;
		case "Run":
			break;
		case "Transform":
			break;
		case "Alt-Trans":
			break;
		case "Start":
			break;
		case "Select":
			break;
		default:
			Debug.Log ("button type not found");
			break;
		}
	}

	void SecondaryAssign()
	{
		switch (buttonType)
		{
		case "Jump":
			break;
		case "Run":
			break;
		case "Transform":
			break;
		case "Alt-Trans":
			break;
		case "Start":
			break;
		case "Select":
			break;
		default:
			Debug.Log ("button type not found");
			break;
		}
	}

}
