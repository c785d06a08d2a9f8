/*
 * Turns keyboard and gamepad input into a 2D movement vector and into calls on the player's
 * CharMotion and CharAttrib each time GameInput is called. It mirrors trigger, jump and button
 * states into GameMaster flags. ConnectPlayer must run before GameInput, because most branches use
 * cMotion and cAttrib directly. While bGameInput is off, only a zero vector goes to the character.
 */
using UnityEngine;

public class PlayerInput : MonoBehaviour {
	/// <summary>
	/// Axis readings whose size is at or below this value count as zero.
	/// </summary>
	public float deadZone;
	private CharMotion cMotion;
	private CharAttrib cAttrib;
	
	private Vector2 movement2D;
	
	private bool bRun = false;
	private bool bJump;
	/// <summary>
	/// While set, the trigger and transform inputs do not call SwitchForm or ActivateDefaultForm.
	/// </summary>
	private bool bBallVolume;

	private	bool bGameInput;
	public bool bPause;

	/// <summary>
	/// True while a keyboard transform key holds the switched form. It blocks the trigger path,
	/// just as GameMaster's stored trigger state blocks this key path.
	/// </summary>
	private bool bKBTrans;

	void Start()
	{
		bGameInput = true;
	}

	public void SetDeadZone(float dZone)
	{
		deadZone = dZone;
	}

	public float GetDeadZone()
	{
		return deadZone;
	}
	
	public void GameInput()
	{
		// This script is responsible for tracking the player's input
		// from the keyboard and/or gamepad
		GamePadControls();
	}
	
	public Vector2 GetAnalog()
	{
		return movement2D;
	}
	
	/// <summary>
	/// Finds the player by tag. If there is none, the previous cAttrib and cMotion references stay
	/// as they were.
	/// </summary>
	public void ConnectPlayer()
	{
		Transform player=null;
		if(GameObject.FindGameObjectWithTag("Player"))
		{
			player=GameObject.FindGameObjectWithTag("Player").transform;
			cAttrib = player.GetComponent<CharAttrib>();
			cMotion = player.GetComponent<CharMotion>();
		}
		else
			print("player not found,activating GUIMode");
	}

	public void ClearAnalog()
	{
		print("ANALOG CLEARED************************************");
		movement2D = Vector2.zero;
	}

	public bool IsRunning()
	{
		return bRun;
	}

	public bool IsJumping()
	{
		return bJump;
	}
	
	private void WiiUControls()
	{
		if (bGameInput) {
			WiiUGameInput ();
			cMotion.AnalogInput (movement2D);
		} else {
			cMotion.AnalogInput(Vector2.zero);
		}
	}
	
	private void XboxOneControls()
	{
		if (bGameInput) {
			XOneInput ();
			cMotion.AnalogInput (movement2D);
		} else {
			cMotion.AnalogInput (Vector2.zero);
		}
	}
	
	/// <summary>
	/// When input is off, a zero vector still goes to cMotion so the character stops. That branch
	/// needs cMotion to be set.
	/// </summary>
	private void GamePadControls()
	{
		if (bGameInput) {
			
			GamePadGameInput ();
			
			if(cMotion != null)
			cMotion.AnalogInput (movement2D);
		} else {
			cMotion.AnalogInput (Vector2.zero);
		}
	}

	public Vector2 GetAnalogDirection()
	{
		return movement2D;
	}

	public void SetAnalog(Vector2 direction)
	{
		movement2D = direction;
	}

	public void SetBallVolumeState(bool state)
	{
		bBallVolume = state;
	}


	public bool GetBallVolumeState()
	{
		return bBallVolume;
	}

	/// <summary>
	/// Arrow keys give the full values -1 or 1. Otherwise the stick value passes through unchanged
	/// past the dead zone: with a dead zone of 0.2, a reading of 0.15 becomes 0 and a reading of
	/// 0.5 stays 0.5.
	/// </summary>
	private void GamePadGameInput()
	{
		// if keyboard left or right.. set horizontal as such..
		if(Input.GetKey (KeyCode.LeftArrow))
			movement2D.x = -1;
		
		else if(Input.GetKey (KeyCode.RightArrow))
			movement2D.x = 1;
		
		else if(Input.GetAxis("Horizontal") < -deadZone ||Input.GetAxis("Horizontal") > deadZone)
			movement2D.x = Input.GetAxis ("Horizontal");
		else
			movement2D.x = 0;
		
		// Vertical movement comes from the axis only, since no keys are checked for it.
		if(Mathf.Abs(Input.GetAxis("Vertical")) > deadZone)
			movement2D.y = Input.GetAxis ("Vertical");
		else
			movement2D.y = 0;      
		
		
		// keyboard input
		if(Input.GetKeyDown (GameMaster.gMaster.kcJump) || Input.GetKeyDown (GameMaster.gMaster.kcJump2) || Input.GetButtonDown("A") )
		{
			// The press and release frames switch jump on and off in three places: bJump, cMotion
			// and GameMaster.
			bJump = true;
			cMotion.JumpEnabled();
			GameMaster.gMaster.SetJump(true);
		}
		
		if(Input.GetKeyUp (GameMaster.gMaster.kcJump) || Input.GetKeyUp (GameMaster.gMaster.kcJump2) || Input.GetButtonUp("A"))
		{
			bJump = false;
			cMotion.JumpDisabled();
			GameMaster.gMaster.SetJump(false);
		}
		
		if(Input.GetKey (GameMaster.gMaster.kcRun) || Input.GetKey (GameMaster.gMaster.kcRun2))
		{
			// RunEnabled repeats on every frame the key is held. On every other frame, including
			// the release frame, run is disabled.
			bRun = true;
			cMotion.RunEnabled();
		}
		
		else if(Input.GetKeyUp (GameMaster.gMaster.kcRun) || Input.GetKeyUp (GameMaster.gMaster.kcRun2))
		{
			bRun = false;
			cMotion.RunDisabled();
		}		
		
		else if (cMotion != null) {
			cMotion.RunDisabled();
		}
		
		
		
		
		
		if(Input.GetButtonDown("B"))
		{
			// The B button state is mirrored into GameMaster for other code to read.
			GameMaster.gMaster.bReturnButton = true;
		}
		else if(Input.GetButtonUp("B"))
		{
			GameMaster.gMaster.bReturnButton = false;
		}
		
		// This is edge detection through GameMaster's stored trigger state. If a trigger reads
		// 0.3, the first frame switches form once and later frames do nothing. A reading under
		// 0.25 clears the state and returns a non-default form to normal.
		if(Input.GetAxis("RTrigger") > 0.25f && !bKBTrans && !GameMaster.gMaster.GetRightTriggerStat())
		{
			GameMaster.gMaster.SetRightTrigger(true);
			
			if(!bBallVolume)
			{
				cAttrib.SwitchForm();
			}
		}
		else if(Input.GetAxis("RTrigger") < 0.25f  && GameMaster.gMaster.GetRightTriggerStat() && !bKBTrans)
		{
			GameMaster.gMaster.SetRightTrigger(false);
			
			if(!cAttrib.GetBNormal() && !bBallVolume)
			{
				cAttrib.ActivateDefaultForm();
			}
		}
		
		// Same pattern for the keyboard transform keys, with bKBTrans as the state. It is skipped
		// while the trigger holds a switch.
		if((Input.GetKey (GameMaster.gMaster.kcTransform) || Input.GetKey (GameMaster.gMaster.kcTransform2)) && !bKBTrans && !GameMaster.gMaster.GetRightTriggerStat())
		{
			bKBTrans = true;
			cAttrib.SwitchForm();
		}
		
		else if((Input.GetKeyUp (GameMaster.gMaster.kcTransform) || Input.GetKeyUp (GameMaster.gMaster.kcTransform2)) && bKBTrans)
		{
			bKBTrans = false;
			GameMaster.gMaster.SetRightTrigger(false);
			
			if(!cAttrib.GetBNormal() && !bBallVolume)
			{
				cAttrib.ActivateDefaultForm();
			}
		}
		
		if(Input.GetKeyDown(GameMaster.gMaster.kcStart) || Input.GetKeyDown(GameMaster.gMaster.kcStart2) || Input.GetButtonDown("Start") || Input.GetKeyDown(KeyCode.Escape))
		{
			// Nothing in this class clears bPause, so pausing happens again only after other code
			// resets it.
			if(!bPause)
			{
				bPause = true;
				GameMaster.gMaster.PauseGame();
			}
		}


		// With the left trigger or an alt key held, Select asks GameMaster for a quick load. If
		// that succeeds outside a cutscene, control, sound and input are shut off and the loading
		// screen is shown. Without Select, the player faces backward. With neither held, the
		// player faces forward again each frame.
		if (Input.GetAxis ("LTrigger") > 0 || Input.GetKey (GameMaster.gMaster.kcAltTrans) || Input.GetKey (GameMaster.gMaster.kcAltTrans2)) {
			if(Input.GetButton("Select"))
			{
				GameMaster.gMaster.bLeftTrigger = true;
				if(GameMaster.gMaster.QuickLoad() && !GameMaster.gMaster.CutsceneStat())
				{
					GameMaster.gMaster.DisablePlayerControl();
					GameMaster.gMaster.PauseSound();
					GameMaster.gMaster.InputActive(false);
					GameMaster.gMaster.EnableLoadingScreen();
					GameMaster.gMaster.WorldMap (false);
				}
			}
			else
			{
				GameMaster.gMaster.bLeftTrigger = true;
				if((GameMaster.gMaster.GetPlayerTransform() != null))
				{
					CharAttrib.cAttrib.BackWardDir();
				}
			}
		}
		else
		{
			GameMaster.gMaster.bLeftTrigger = false;
			if((GameMaster.gMaster.GetPlayerTransform() != null))
			{
				CharAttrib.cAttrib.ForwardDir();
			}
		}
		
	}
	
	private void XOneInput()
	{
		
	}
	
	
	
	private void WiiUGameInput()
	{
		
	}
	
	/// <summary>
	/// GamePadControls reads this gate on every call.
	/// </summary>
	public void GameInputActivate()
	{
		bGameInput = true;
	}
	
	public void GameInputDeactivate()
	{
		bGameInput = false;
	}

}
