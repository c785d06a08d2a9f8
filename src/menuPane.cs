/*
 * One menu screen: it owns an ordered array of menuElement entries, a highlighted index and an
 * Animator with SwoopIn and SwoopOut flags. Update runs InputHandler only while bOn is set, which
 * InputOn and InputOff toggle, so a slider can take over input and hand it back. Keys and sticks
 * move the highlight through Navigate, confirm calls the highlighted entry's Activate, and back
 * either returns to an attached MenuLoader or goes to menuParent through GoBack. Load enables
 * entries and swoops in; Unload swoops out and disables entries 0.4 real seconds later. Layout
 * scales from a 1280x720 reference.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(AudioSource))]
public class menuPane : MonoBehaviour 
{
	public bool bMainMenu;
	public Animator menuAnim;
	public bool bSave;
	
	public AudioClip[] sfx;
	
	public MenuLoader mLoader;

	public GUITexture background;
	public GUIText questionText;

	public bool bPauseMenu;

	public bool bHNavigation;

	public bool bActiveOnLoad;

	public Animation anim;
	public menuElement[] menuElements;
	public menuPane menuParent;
	public bool bResetOnLoad;
	public int menuIndex;

	public float backVol;
	public float selectVol;
	public float switchVol;

	private bool bSwitch;
	private bool bActivate;
	private bool bDirection;
	private bool bOn;

	public bool bControlXAxis;
	public bool bControlYAxis;

	public bool bHoldBackground;

	private AudioSource aSource;

	private Rect origRect;

	public float screenRatio;
	private int origTextSize;
	private Vector2 origTextOffset;
	private void Awake()
	{
		if (background != null)
		{
			origRect = background.pixelInset;
		}

	}

	public virtual void Start () 
	{
		if (bDirection)
			bDirection = false;

		// An unset volume of 0 is treated as full volume, so these fields cannot mute a sound.
		if (switchVol == 0)
			switchVol = 1.0f;

		if (backVol == 0)
			backVol = 1.0f;

		if (selectVol == 0)
			selectVol = 1f;


		transform.tag = "Menu";

		aSource = GetComponent<AudioSource> ();
		if (background != null)
		{
			screenRatio =  Screen.width / 1280.0f;
			background.pixelInset = new Rect(screenRatio * origRect.x, screenRatio * origRect.y,screenRatio * origRect.width, screenRatio * origRect.height);
		}
		
		if (questionText != null)
		{
			screenRatio = Screen.width / 1280.0f;
			origTextSize = questionText.fontSize;
			// Text scales by width only: size 24 on a 1920-wide screen becomes 36.
			questionText.fontSize = (int)(origTextSize * screenRatio);	
			origTextOffset.x = questionText.pixelOffset.x;
			origTextOffset.y = questionText.pixelOffset.y;
			questionText.pixelOffset = origTextOffset * screenRatio;
		}
		

        if (bPauseMenu)
            StartCoroutine("FadeIn");

		menuIndex = 0;
		// Requires at least one element; entry 0 starts highlighted.
		menuElements [0].Select ();
		if (bMainMenu)
		{
			Load();
		}
	}

    private IEnumerator FadeIn()
    {
		if (background != null && bHoldBackground)
		{
			// While held, the background is stretched to the full screen size before fading in.
			background.pixelInset = new Rect(origRect.x * screenRatio, origRect.y * screenRatio, Screen.width, Screen.height );
			// Alpha rises by 5 per real second, reaching full in about a fifth of a second.
			while (background.color.a < 1f)
			{
				background.color = new Vector4(background.color.r,background.color.g,background.color.b,background.color.a + (Time.unscaledDeltaTime * 5));
				yield return new WaitForSecondsRealtime(Time.unscaledDeltaTime);
			}
		}

    }

    private IEnumerator FadeOut()
    {
        while(background.color.a > 0f)
        {
            background.color = new Vector4(background.color.r, background.color.g, background.color.b, background.color.a - (Time.unscaledDeltaTime * 5));
            yield return new WaitForSecondsRealtime(Time.unscaledDeltaTime);
        }
    }

	public virtual void GoBack ()
	{
		// A child pane returns to its parent, saving config if bSave; a root pause menu closes and
		// unpauses instead.
		if (menuParent != null)
		{
			
			Unload ();
			menuParent.Load ();
			if (bSave)
				GameMaster.gMaster.SaveConfig();
		}
		else if (bPauseMenu) 
		{
			Unload ();
			GameMaster.gMaster.UnPauseGame();
		}
	}

	public virtual void Navigate () 
	{

			// bSwitch allows one step per request and is cleared below.
			if (bSwitch)
			{					
				menuElements[menuIndex].Deselect();
				if (bDirection)
				{
					// Played volume is the source volume times switchVol times the global sfxVol.
					aSource.PlayOneShot(sfx[0],aSource.volume * (switchVol * GameMaster.gMaster.sfxVol));
					menuIndex ++;
				}
				else
				{
					aSource.PlayOneShot(sfx[0],aSource.volume * (switchVol * GameMaster.gMaster.sfxVol));
					menuIndex --;
				}
				// The index wraps: stepping past the last of 4 entries returns to 0, and below 0
				// goes to 3.
				if (menuIndex > menuElements.Length - 1)
				{
					menuIndex = 0;
				}
				if (menuIndex < 0)
				{
					menuIndex = menuElements.Length - 1;
				}

				menuElements[menuIndex].Select();			
				bSwitch = false;
			}
	}

	public virtual void Load ()
	{
		// A pending DelayOff from the last Unload would disable the entries enabled here.
		StopCoroutine ("DelayOff");
		for (int a = 0; a < menuElements.Length; a++)
		{
			menuElements[a].Enable();
		}
		Resize ();
		ResetAnim ();
		// ResetAnim cleared both flags first, so only SwoopIn is set.
		menuAnim.SetBool("SwoopIn",true);
		if (bResetOnLoad)
		{
			// The old highlight is cleared before moving it back to entry 0.
			menuElements[menuIndex].Deselect ();
			menuIndex = 0;
			menuElements [menuIndex].Select ();
		}
	}

	public virtual void Unload ()
	{
		aSource.PlayOneShot (sfx [2], aSource.volume * (backVol * GameMaster.gMaster.sfxVol));
		ResetAnim ();
		menuAnim.SetBool("SwoopOut",true);
		// Entries stay enabled for 0.4 seconds while SwoopOut plays; a Load before then stops
		// this.
		StartCoroutine ("DelayOff");
	    if (bPauseMenu && !bHoldBackground && background != null)
            StartCoroutine("FadeOut");

	}

	public void Activate ()
	{
		// InputHandler sets bActivate just before this call, so one press activates the entry
		// once.
		if (bActivate)
		{
			aSource.PlayOneShot(sfx[1],aSource.volume * (selectVol * GameMaster.gMaster.sfxVol));
			menuElements[menuIndex].Activate();
			bActivate = false;
		}
	}

	private IEnumerator DelayOff()
	{
		// Real time, so the delay still ends when timeScale is zero.
		yield return new WaitForSecondsRealtime (0.4f);
		for (int a = 0; a < menuElements.Length; a++)
		{
			menuElements[a].Disable();
		}
	}

	void Update () 
	{
		if (bOn) 
		{
			InputHandler();
		}
	}

	public virtual void InputHandler()
	{
		if (Input.GetKeyDown(KeyCode.UpArrow) && !bHNavigation)
		{
			// Up moves to a lower index and down to a higher one; on horizontal panes right goes
			// lower and left higher.
			bDirection = false;
			bSwitch = true;
			Navigate();
		}
		else if (Input.GetKeyUp(KeyCode.DownArrow) && !bHNavigation)
		{
			bDirection = true;
			bSwitch = true;
			Navigate();
		}

		if (Input.GetKeyDown(KeyCode.RightArrow) && bHNavigation)
		{
			bDirection = false;
			bSwitch = true;
			Navigate();
		}
		else if (Input.GetKeyUp(KeyCode.LeftArrow) && bHNavigation)
		{
			bDirection = true;
			bSwitch = true;
			Navigate();
		}
		
		// kcJump, kcJump2, kcBack and kcStart are key codes read from GameMaster.gMaster.
		if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(GameMaster.gMaster.kcJump) || Input.GetKeyDown(GameMaster.gMaster.kcJump2))
		{

			bActivate = true;
			Activate();		
		}

		if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(GameMaster.gMaster.kcBack) || Input.GetKeyDown(GameMaster.gMaster.kcStart))
		{

			if (mLoader != null)
			{
				Unload ();
				mLoader.ActivateInput();
			}
			else 
			{
				bHoldBackground = false;
				bHoldBackground = false;
				
				GoBack();
			}

		}
		// bControlYAxis latches the stick: one push past 0.2 steps once, and it re-arms only back
		// inside the dead zone.
		if (Input.GetAxis("Vertical") > 0.2f && !bHNavigation && bControlYAxis)
		{
			bControlYAxis = false;
			bDirection = false;
			bSwitch = true;
			Navigate();
		}
		else if (Input.GetAxis("Vertical") < -0.2f && !bHNavigation && bControlYAxis)
		{
			bControlYAxis = false;
			bDirection = true;
			bSwitch = true;
			Navigate();
		}
		else if (Mathf.Abs(Input.GetAxis("Vertical")) < 0.2f)
			bControlYAxis = true;

		if (Input.GetAxis("Horizontal") > 0.2f && bHNavigation && bControlXAxis)
		{
			bControlXAxis = false;
			bDirection = false;
			bSwitch = true;
			Navigate();
		}
		else if (Input.GetAxis("Horizontal") < -0.2f && bHNavigation && bControlXAxis)
		{
			bControlXAxis = false;
			bDirection = true;
			bSwitch = true;
			Navigate();
		}
		else if (Mathf.Abs(Input.GetAxis("Horizontal")) < 0.2f)
			bControlXAxis = true;


	}

	public void InputOn ()
	{
	
		bOn = true;
	}

	public void InstaInputOn()
	{
		bOn = true;
	}

	public void InputOff ()
	{
		bOn = false;
	}

	public void Resize ()
	{

		for (int a = 0; a < menuElements.Length; a++)
		{
			menuElements[a].Resize();
		}
		// Resizing also walks up through every parent pane.
		if (menuParent != null)
		{
			menuParent.Resize();
		}
		if (background != null)
		{
			// Zero width marks an uncached rect, like the sliders.
			if (origRect.width == 0)
			{
				origRect = background.pixelInset;
			}
			
			screenRatio =  Screen.width / 1280.0f;
			background.pixelInset = new Rect(screenRatio * origRect.x, screenRatio * origRect.y,screenRatio * origRect.width, screenRatio * origRect.height);
		}
		
		if (questionText != null)
		{
			// Uses origTextSize from Start and the screenRatio just computed, or the last stored
			// one if there is no background.
			questionText.fontSize = (int)(origTextSize * screenRatio);	
	
		}
	}

	public void SetMenuLoader (MenuLoader loader)
	{
		mLoader = loader;
	}

	private void ResetAnim()
	{
		menuAnim.SetBool("SwoopIn",false);
		menuAnim.SetBool("SwoopOut",false);
	}

	/// <summary>
	/// Same as the back-key path when a loader is attached; does nothing otherwise.
	/// </summary>
	public void ActivateMenuLoader()
	{
		if (mLoader != null)
		{
			Unload ();
			mLoader.ActivateInput();
		}
	}
}
