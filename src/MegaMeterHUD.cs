/*
 * Shows a segmented meter. After each scene load it stays active only for build index above 4, and
 * each late update enables segment a when a is at most the mega timer.
 */
using UnityEngine;

public class MegaMeterHUD : MonoBehaviour 
{
	public GUITexture[] megaMeter = new GUITexture[10];
	
	bool bActive;
	// Use this for initialization
	void Start () 
	{
		// Subscribed in Start, so scene loads before this point do not reach LevelLoaded.
		UnityEngine.SceneManagement.SceneManager.sceneLoaded += LevelLoaded;
		bActive = false;
	}


	void LateUpdate()
	{
		//Check if we are in game
		if(bActive)
		{
			MeterUpdate();
		}
	}
	
	void LevelLoaded (UnityEngine.SceneManagement.Scene scene, UnityEngine.SceneManagement.LoadSceneMode mode) 
	{
		if(UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex > 4)
		{
			bActive = true;
		}
		else
		{
			DisableAll();
			bActive = false;
		}
	}
	
	void MeterUpdate()
	{
		for(int a = 0; a < megaMeter.Length; a++)
		{
			// A timer of 3 lights segments 0 to 3, four in all; a timer below 0 lights none.
			if(a <= CharAttrib.cAttrib.GetMegaTimer())
			{
				megaMeter[a].enabled = true;
			}
			else
			{
				megaMeter[a].enabled = false;
			}
		}
	}
	
	void DisableAll()
	{
		for(int a = 0; a < megaMeter.Length; a++)
		{
			megaMeter[a].enabled = false;
			
		}
	}
}
