/*
 * A level-entry ring that reads its level's record from GameMaster's gameSave at levelIndex and
 * decides at Start whether it is always on, unlocked or locked, and which sign, text and stone
 * material to show. Activate records where the stones rest and computes where they move to when
 * open. The trigger callbacks start PortalAnim, which calls ActivatePortal or DeactivatePortal
 * each frame until the top stone is within 0.1 of its target and bAnim clears. Locked portals fade
 * the requirement text in and out instead. UnlockPortal writes the unlock into the save, and
 * DelayLevelOpen sets bLevelOpen only once levelLock's renderer is off.
 */
using UnityEngine;
using System.Collections;

public class Portal : MonoBehaviour 
{
	public Teleporter tPorter;	//attach a teleporter
	public bool bMedals = true; //shows collectibles counter and medals
	public Material goldMat;	//used with bToken for secret levels
	public bool bEndGame;		//used in final level only
	public bool bBonus;			//used in secret level orbs
	public GameObject explosion;	//used in secret level orbs
	public Texture2D portTexture;	//used to control lvl preview per portal
	public SignToggle sToggle;		//used to control Door Sign
	public Material[] clockMats;	//stores clock mats
	public MeshRenderer clockMesh;	//refers to the clock stencil
	public int levelCrystalsRequirement; //min num of crystals needed
	public int levelIndex;					//corresponds to the portal's arrayPosition on the GameSave's gameInfo list
	public AudioClip clip;			//clip for portaling
	public GameObject guide;		//guide if not to be animated externally
	public bool bAlwaysOn;			//bonus levels without an orb
	public bool bToken;				//if the token is to be collected. if false, will use bMedals else none
	public bool bSecret;
	public Collider rTrigger;		//for portal doors that should remain closed till touched. 
	public MeshRenderer[] medals;	//for the collectibles
	public Cubemap portalCube;
	public Color cActive;			//Set medal colors
	public Color cDeactive;			//Set medal colors
	public Color cMedalActive;
	public Transform[] stones;		//refers to the Ring Stones
	public MeshRenderer[] stoneMeshes;
	public Transform window;		//Portal Vortex
	public MeshRenderer levelLock;	//Green/Red lock
	public float speed;			//opening speed
	public bool bOpen;			//whether ring is animated opening
	public bool bActive;		
	public TextMesh crystalReq;	//used when showing num of req crystals 
	public GameObject unlocker;	
	public TextMesh tmCollectible;			//to show num of collectibles
	bool bOpened;				//gate to prevent spam triggering of port if just opened via cam look coro
	bool bAnim;	
	public float desScale;		//portal scale final scale
	float origScale;			//portal scale orig scale
	bool bSFXGate;
	public bool bLevelOpen;
	bool bTextFadeIn;
	bool bTextFadeOut;
	AudioSource aSource;		//portal open sfx
	ParticleSystem guideRef;
	Material portMat;
	string levelLabel;
	/// <summary>
	/// Index 0 is the top stone, 1 the left, 2 the right and 3 the center, so stones can hold at
	/// most four entries. Index 2 also sets the window height.
	/// </summary>
	Vector3[] origPOS = new Vector3[4];	//ring's orig pos
	Vector3[] desiredPOS = new Vector3[4];	//ring's final pos

	/// <summary>
	/// A bonus portal plays the reveal cutscene once: bShown is written to the save first, so later
	/// loads skip it. A bonus portal whose level has no bSecret flag disables itself here, so its
	/// Start never runs.
	/// </summary>
	void Awake ()
	{
		//For cutscene when spawning orbs
		if (bBonus && GameMaster.gMaster.gameSave.gameInfo[levelIndex].bSecret 
			&& GameMaster.gMaster.gameSave.gameInfo[levelIndex].bShown == false)
		{
			GameMaster.gMaster.gameSave.gameInfo[levelIndex].bShown = true;
			GameMaster.gMaster.FreeCam ();
			StartCoroutine ("CameraLook");
		}else if (!GameMaster.gMaster.gameSave.gameInfo [levelIndex].bSecret && bBonus) 
		{
			transform.gameObject.SetActive (false);
		}
		levelLabel = tPorter.levelName;
	}

	/// <summary>
	/// Hides the lock, the stones and the window, and aims the camera 18 units back on z. After the
	/// fade and a 2 second pause it spawns the explosion and shows the parts again. Then it fades
	/// to black, restores the side-scroller camera while the screen is dark, fades in and returns
	/// movement only after the fade ends.
	/// </summary>
	IEnumerator CameraLook ()
	{
		GameMaster.gMaster.SetCameraType (3);
		GameMaster.gMaster.bInvincible = true;
		GameMaster.gMaster.ShowPortal ();
		// Input is disabled only once GameMaster reports a player transform, so this polls every
		// frame until one exists.
		while(GameMaster.gMaster.GetPlayerTransform() == null)
		{
			yield return new WaitForEndOfFrame ();
		}
		GameMaster.gMaster.DisableGameInput ();
		levelLock.enabled = false;
		for (int i = 0; i < stones.Length; i++)
		{
			stones [i].gameObject.SetActive (false);
		}
		window.gameObject.SetActive (false);
		GameMaster.gMaster.SetCamLocation (new Vector3 (transform.position.x, transform.position.y, transform.position.z - 18f));
		while (GameMaster.gMaster.bFading) 	//wait for fade to finish
		{
			yield return new WaitForEndOfFrame ();
		}
		yield return new WaitForSeconds (2f);
		Instantiate (explosion, transform.position, Quaternion.identity);
		yield return new WaitForEndOfFrame ();
		for (int i = 0; i < stones.Length; i++)
		{
			stones [i].gameObject.SetActive (true);
		}
		levelLock.enabled = true;
		window.gameObject.SetActive (true);
		guideRef = Instantiate (guide, transform.position, Quaternion.Euler (Vector3.zero)).GetComponent<ParticleSystem> ();
		yield return new WaitForSeconds (2f);
		GameMaster.gMaster.FadeToBlack ();
		while (GameMaster.gMaster.bFading) 
		{
			yield return new WaitForEndOfFrame ();
		}
		GameMaster.gMaster.DisablePortalShowing ();
		GameMaster.gMaster.SideScrollerCam ();
		GameMaster.gMaster.ResetCam ();
		GameMaster.gMaster.FadeIn ();
		while(GameMaster.gMaster.bFading)
		{
			yield return new WaitForEndOfFrame ();
		}
		GameMaster.gMaster.EnableMovement ();
	}

	/// <summary>
	/// Secret portals label the text "Secret" or "Unlock" from the save flag. Others show the
	/// crystal requirement as a number, with its renderer hidden until FadeTextIn.
	/// </summary>
	void Start () 
	{
		bAnim = false;
		bOpen = false;
		aSource = GetComponent<AudioSource> ();
		bSFXGate = true;
		if (bSecret) 
		{
			if (GameMaster.gMaster.gameSave.gameInfo [levelIndex].bSecret == false) 
			{
				crystalReq.text = "Secret";
			}else if (GameMaster.gMaster.gameSave.gameInfo [levelIndex].bSecret == true) 
			{
				crystalReq.text = "Unlock";
			}
		} else 
		{
			crystalReq.text = levelCrystalsRequirement.ToString ();
			crystalReq.GetComponent<Renderer> ().enabled = false;
		}
		// bAlwaysOn takes priority over the save's bLevelUnlocked. Otherwise the lock stays
		// visible and bActive is forced false, so the triggers can only fade text.
		if (bAlwaysOn)
		{
			Activate ();
			levelLock.enabled = false;
			bLevelOpen = true;
		} else if (GameMaster.gMaster.gameSave.gameInfo [levelIndex].bLevelUnlocked)
		{
			if (sToggle != null) 
			{
				sToggle.LoadDefault ();
			}
			bLevelOpen = true;
			levelLock.enabled = false;
			Activate ();
		} else 
		{
			if (sToggle != null && GameMaster.gMaster.gameSave.gameInfo [levelIndex].bComplete == false) 
			{
				sToggle.LoadAlt ();
			}
			bLevelOpen = false;
			levelLock.enabled = true;
			bActive = false;
		}
		// Guide particles mark a portal that can be unlocked now. For example, collectTotal 12
		// with a requirement of 10 spawns one. A secret portal gets one when its secret flag is
		// set but it is still locked.
		if (bBonus) 
		{
		}
		else if (bSecret) 
		{
			if (GameMaster.gMaster.gameSave.gameInfo [levelIndex].bSecret == true 
				&& GameMaster.gMaster.gameSave.gameInfo [levelIndex].bLevelUnlocked == false) 
			{
				guideRef = Instantiate (guide, transform.position, Quaternion.Euler (Vector3.zero)).GetComponent<ParticleSystem> ();
			}
		}else if (GameMaster.gMaster.gameSave.gameInfo[levelIndex].bLevelUnlocked == false 
			&& GameMaster.gMaster.gameSave.collectTotal >= levelCrystalsRequirement) 
		{
			guideRef = Instantiate (guide, transform.position, Quaternion.Euler (Vector3.zero)).GetComponent<ParticleSystem> ();
		}
		// Reading .material gives this renderer its own material instance, so the texture and
		// color changes in PortalAnim affect only this portal.
		portMat = window.GetComponent<MeshRenderer> ().material;
		// The stones turn gold if the save has token, gold and collectible all set, if this portal
		// tracks the token and it is held, or if the portal has neither medals nor token and the
		// level is complete.
		if (GameMaster.gMaster.gameSave.gameInfo [levelIndex].bToken && GameMaster.gMaster.gameSave.gameInfo [levelIndex].bGold && GameMaster.gMaster.gameSave.gameInfo [levelIndex].bCollectible) 
		{
			foreach (MeshRenderer mesh in stoneMeshes) 
			{
				mesh.material = goldMat;
			}
		} else if (bToken && GameMaster.gMaster.gameSave.gameInfo [levelIndex].bToken) 
		{
			foreach (MeshRenderer mesh in stoneMeshes) 
			{
				mesh.material = goldMat;
			}
		} else if (bMedals == false && bToken == false
			&& GameMaster.gMaster.gameSave.gameInfo[levelIndex].bComplete) 
		{
			foreach (MeshRenderer mesh in stoneMeshes) 
			{
				mesh.material = goldMat;
			}
		}
	}

	IEnumerator DelayGuideSpawn ()
	{
		yield return new WaitForSeconds (1f);
	}

	/// <summary>
	/// The sound plays only while bSFXGate is true. The open loop clears it and the close loop sets
	/// it again, so the sound plays once per opening and never when closing.
	/// </summary>
	IEnumerator PortalAnim ()
	{
		portMat.SetTexture ("_MainTex", portTexture);
		portMat.SetColor ("_Color", Color.white);
		if (bSFXGate) 
		{
			aSource.PlayOneShot (clip, aSource.volume * GameMaster.gMaster.sfxVol);
		}
		// The clock shows the best medal earned, checked gold, then silver, then bronze, using
		// clockMats indices 2, 1 and 0. With no medal the clock material stays as it is.
		if (bOpen && bMedals) 
		{
			if (GameMaster.gMaster.gameSave.gameInfo [levelIndex].bGold) 
			{
				clockMesh.material = clockMats [2];
			} else if (GameMaster.gMaster.gameSave.gameInfo [levelIndex].bSilver) 
			{
				clockMesh.material = clockMats [1];
			} else if (GameMaster.gMaster.gameSave.gameInfo [levelIndex].bBronze) 
			{
				clockMesh.material = clockMats [0];
			}
			tmCollectible.text = GameMaster.gMaster.gameSave.gameInfo [levelIndex].collectibleCount.ToString ();
			// A count of 0 moves the counter text to a fixed local offset.
			if(GameMaster.gMaster.gameSave.gameInfo [levelIndex].collectibleCount == 0)
			{
				tmCollectible.transform.localPosition = new Vector3(0.177f, 0, -0.5f);
			}
			tmCollectible.GetComponent<MeshRenderer> ().enabled = true;
			if (GameMaster.gMaster.gameSave.gameInfo [levelIndex].bToken) 
			{
				medals [0].material.SetColor ("_Emissive", cActive);
				medals [0].material.SetColor ("_Color", cMedalActive);
			} else 
			{
				medals [0].material.SetColor ("_Emissive", cDeactive);
				medals [0].material.SetColor ("_Color", cDeactive);
			}
		} else if (bMedals) 
		{
			tmCollectible.GetComponent<MeshRenderer> ().enabled = true;
		} else if (bToken == true) 
		{
			medals [0].transform.localPosition = new Vector3 (0f, 2.5f, 0f);
			if (GameMaster.gMaster.gameSave.gameInfo [levelIndex].bToken) 
			{
				medals [0].material.SetColor ("_Emissive", cActive);
				medals [0].material.SetColor ("_Color", cMedalActive);
			} else 
			{
				medals [0].material.SetColor ("_Emissive", cDeactive);
				medals [0].material.SetColor ("_Color", cDeactive);
			}
		}
		// The loop runs until ActivatePortal or DeactivatePortal reports that the top stone has
		// arrived by clearing bAnim.
		while (bAnim)
		{
			if (bOpen)
			{
				bSFXGate = false;
				if (bMedals) 
				{
					foreach (MeshRenderer mesh in medals)
					{
						mesh.gameObject.SetActive (true);
					}
				} else if (bToken) 
				{
					medals [0].gameObject.SetActive (true);
				}
				ActivatePortal();
			}
			else
			{
				bSFXGate = true;
				DeactivatePortal ();
			}
			yield return new WaitForEndOfFrame ();
		}
		// Only a finished close blanks the preview, leaving a black, textureless window.
		if (bOpen == false) 
		{
			portMat.SetTexture ("_MainTex", null);
			portMat.SetColor ("_Color", Color.black);
		}
	}

	/// <summary>
	/// A portal opens only when it is active, idle and closed. A player touching a locked level
	/// gets the requirement text faded in instead.
	/// </summary>
	void OnTriggerEnter (Collider collider)
	{
		if (collider.CompareTag ("Player") && bAnim==false && 
			bActive && bOpen==false) 
		{
			GameMaster.gMaster.ShowLevelName (levelLabel);
			GameMaster.gMaster.PlayerInPortTrigger (true);
			bOpen = true;
			bAnim = true;
			StartCoroutine ("PortalAnim");
		} else if(collider.CompareTag ("Player") && bLevelOpen ==false)
		{
			StartCoroutine ("FadeTextIn");
		}
	}

	/// <summary>
	/// This retries the open on every physics step while the player stays inside. A player who
	/// entered during the closing animation therefore opens the portal once bAnim clears. Unlike
	/// OnTriggerEnter, it does not show the level name.
	/// </summary>
	void OnTriggerStay (Collider collider)
	{
		if (bOpened == false)
		{
			if (collider.CompareTag ("Player") && bAnim == false && bActive == true && bOpen == false) 
			{
				bOpen = true;
				bAnim = true;
				StartCoroutine ("PortalAnim");
				GameMaster.gMaster.PlayerInPortTrigger (true);
			}
		}
	}

	/// <summary>
	/// Leaving sets bOpen false and restarts PortalAnim, which now runs DeactivatePortal every
	/// frame.
	/// </summary>
	void OnTriggerExit (Collider collider)
	{
		if (collider.CompareTag ("Player") && bOpen == true) 
		{
			bOpen = false;
			bAnim = true;
			StartCoroutine("PortalAnim");
			GameMaster.gMaster.HideLevelName ();
			GameMaster.gMaster.PlayerInPortTrigger (false);
			if (bLevelOpen == false) 
			{
				StartCoroutine ("FadeTextOut");
			}
		}
		else if (collider.CompareTag ("Player") && bLevelOpen == false)
		{
			StartCoroutine ("FadeTextOut");
		}
	}

	/// <summary>
	/// Each frame moves every stone a fraction deltaTime*speed of its remaining distance. With
	/// speed 3 at 60 fps that is 5% per frame, an ease-out that never lands exactly, so completion
	/// is judged by stone 0 being within 0.1. The window follows stone 2's height and grows toward
	/// desScale, and the medals grow toward scale 2.
	/// </summary>
	public void ActivatePortal () //should be open
	{
		for (int i = 0; i < stones.Length; i++)
		{
			stones [i].position = Vector3.Lerp (stones[i].position, desiredPOS[i], Time.deltaTime*speed);
		}

		window.position = new Vector3 (window.position.x, stones [2].position.y, window.position.z);
		window.localScale = Vector3.Lerp (window.localScale, new Vector3 (desScale,desScale,desScale), Time.deltaTime*speed);
		foreach (MeshRenderer mesh in medals)
		{
			mesh.transform.localScale = Vector3.Lerp (mesh.transform.localScale, new Vector3(2,2,2), Time.deltaTime*speed);
		}

		if(Vector3.Distance (stones[0].position, desiredPOS[0]) <0.1f)
		{
			bAnim = false;
			bOpen = true;
		}
	}

	/// <summary>
	/// This mirrors ActivatePortal toward origPOS and origScale. When stone 0 is back within 0.1,
	/// it hides the medal objects and ends the animation.
	/// </summary>
	public void DeactivatePortal()
	{

		foreach (MeshRenderer mesh in medals)
		{
			mesh.transform.localScale = Vector3.Lerp (mesh.transform.localScale, Vector3.zero, Time.deltaTime*speed);
		}

		for (int i = 0; i < stones.Length; i++)
		{
			stones [i].position = Vector3.Lerp (stones[i].position, origPOS[i], Time.deltaTime*speed);
		}
		if(Vector3.Distance (stones[0].position, origPOS[0]) <0.1f)
		{
			bAnim = false;
			bOpened = false;
			foreach (MeshRenderer mesh in medals)
			{
				mesh.gameObject.SetActive (false);
			}
		}
		window.position = new Vector3 (window.position.x, stones [2].position.y, window.position.z);
		window.localScale = Vector3.Lerp (window.localScale, new Vector3 (origScale,origScale,origScale), Time.deltaTime*speed);
	}

	/// <summary>
	/// Takes the stones' current positions as their rest positions, so call it only while the ring
	/// is closed. The top stone rises 5, the side stones move 2.5 up and 2.5 inward, and the center
	/// stays. For example, a top stone at (0,0,0) targets (0,5,0). origScale is read from the x
	/// axis only.
	/// </summary>
	void Activate ()
	{
		for (int i = 0; i < stones.Length; i++)
		{
			origPOS [i] = stones [i].position;	//original position on stone
		}
		desiredPOS [0] = origPOS [0] + new Vector3 (0, 5f, 0);	//top stone
		desiredPOS [1] = origPOS [1] + new Vector3 (2.5f, 2.5f, 0);	//left stone
		desiredPOS [2] = origPOS [2] + new Vector3 (-2.5f, 2.5f, 0);	//right stone
		desiredPOS [3] = origPOS [3];	//center stone
		origScale = window.localScale.x;
		window.GetComponent<Renderer> ().material.SetTexture ("_Cube", portalCube);
		// Stones glow only if bActive is already true when this runs.
		if (bActive) 
		{
			foreach (Transform stone in stones) 
			{
				stone.GetComponent<Renderer> ().material.SetColor ("_Emissive", cActive);
			}
		}
	}

	/// <summary>
	/// Alpha is lerped toward 2, not 1, so it reaches 1 in a finite number of frames. Setting
	/// bTextFadeOut false also ends any fade-out loop that is still running.
	/// </summary>
	IEnumerator FadeTextIn ()
	{
		crystalReq.GetComponent<Renderer> ().enabled = true;
		bTextFadeIn = true;
		bTextFadeOut = false;
		while (bTextFadeIn) 
		{
			crystalReq.color = new Vector4 (crystalReq.color.r, crystalReq.color.g, crystalReq.color.b, Mathf.Lerp (crystalReq.color.a, 2f, Time.deltaTime*2f));
			if (crystalReq.color.a >= 1f) 
			{
				bTextFadeIn = false;
			}
			yield return new WaitForEndOfFrame ();
		}
	}

	/// <summary>
	/// Lerping toward -1 lets alpha pass the 0.1 cutoff in finite time. The renderer is switched
	/// off after the loop.
	/// </summary>
	IEnumerator FadeTextOut ()
	{
		bTextFadeIn = false;
		bTextFadeOut = true;
		while (bTextFadeOut) 
		{
			crystalReq.color = new Vector4 (crystalReq.color.r, crystalReq.color.g, crystalReq.color.b, Mathf.Lerp (crystalReq.color.a, -1f, Time.deltaTime*2f));
			if (crystalReq.color.a <= 0.1f) 
			{
				bTextFadeOut = false;
			}
			yield return new WaitForEndOfFrame ();
		}
		crystalReq.GetComponent<Renderer> ().enabled = false;
	}

	/// <summary>
	/// There are two unlock paths: a normal portal whose crystal total meets the requirement, or a
	/// secret portal whose save flag is set. Both stop the guide, write bLevelUnlocked to the save,
	/// enable the unlocker object and call Activate. bLevelOpen waits for DelayLevelOpen. The sign
	/// is reset whether or not an unlock happened.
	/// </summary>
	public void UnlockPortal ()
	{
		if (bLevelOpen == false 
			&& GameMaster.gMaster.gameSave.collectTotal >= levelCrystalsRequirement 
			&& bSecret == false) 
		{
			if (guideRef != null) 
			{
				guideRef.Stop ();
			}
			StartCoroutine ("FadeTextOut");
			GameMaster.gMaster.gameSave.gameInfo [levelIndex].bLevelUnlocked = true;
			unlocker.SetActive (true);
			StartCoroutine ("DelayLevelOpen");
			Activate ();
			crystalReq.GetComponent <Renderer>().enabled = false;
		}
		if (bSecret && GameMaster.gMaster.gameSave.gameInfo [levelIndex].bSecret == true && bLevelOpen == false) 
		{
			if (guideRef != null) 
			{
				guideRef.Stop ();
			}
			GameMaster.gMaster.gameSave.gameInfo [levelIndex].bLevelUnlocked = true;
			unlocker.SetActive (true);
			StartCoroutine ("DelayLevelOpen");
			Activate ();
			crystalReq.GetComponent <Renderer>().enabled = false;
		}
		if (sToggle != null) 
		{
			sToggle.LoadDefault ();
		}
	}

	/// <summary>
	/// Unlike Start, this sets bActive before Activate, so the stones glow, then takes one step of
	/// the opening motion.
	/// </summary>
	public void EnablePortal ()
	{
		bActive = true;
		Activate ();
		ActivatePortal ();
		GameMaster.gMaster.ShowLevelName (levelLabel);
	}

	public bool GetStat ()
	{
		return bLevelOpen;
	}

	/// <summary>
	/// Checks once per frame and sets bLevelOpen only after levelLock's renderer has been disabled.
	/// </summary>
	IEnumerator DelayLevelOpen ()
	{
		while (levelLock.enabled) 
		{
			yield return new WaitForEndOfFrame ();
		}
		bLevelOpen = true;
	}
}
