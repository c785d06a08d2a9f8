/*
 * Collects every object tagged "Porus" and registers itself with GameMaster. Once a player exists,
 * it sets their colliders every frame: triggers while the character is in water alt form with the
 * alt controller on, solid otherwise. While that loop runs, it overrides MakeTrigger and MakeSolid
 * on the next frame.
 */
using UnityEngine;
using System.Collections;

public class PorusHandler : MonoBehaviour 
{
	public GameObject[] porus;
	bool bGameStarter;

	void Start () 
	{
		// Only objects present at Start are collected. MakeSolid skips entries that have since
		// been destroyed.
		porus = GameObject.FindGameObjectsWithTag ("Porus");
		Register ();
		if (GameMaster.gMaster != null) 
		{
			bGameStarter = true;
			StartCoroutine ("PorusToggle");
		}
	}

	IEnumerator PorusToggle ()
	{
		while(GameMaster.gMaster.GetPlayerTransform() == null)
		{
			yield return new WaitForEndOfFrame ();
		}
		while (bGameStarter) 
		{
			if (CharAttrib.cAttrib.GetForm () == (int)CharState.ALTFORM.WATER && CharAttrib.cAttrib.AltControllerIsOn ()) 
			{
				foreach (GameObject porusObj in porus) 
				{
					porusObj.GetComponent<Collider> ().isTrigger = true;
				}
			} else 
			{
				foreach (GameObject porusObj in porus) 
				{
					porusObj.GetComponent<Collider> ().isTrigger = false;
				}
			}
			yield return new WaitForEndOfFrame ();
		}
	}

	public void MakeTrigger ()
	{
		foreach (GameObject porusObj in porus) 
		{
			porusObj.GetComponent<Collider> ().isTrigger = true;
		}
	}

	public void MakeSolid ()
	{
		foreach (GameObject porusObj in porus) 
		{
			if (porusObj != null) 
			{
				porusObj.GetComponent<Collider> ().isTrigger = false;
			}
		}
	}

	public void Register ()
	{
		if (GameMaster.gMaster != null) 
		{
			GameMaster.gMaster.SetPorus (GetComponent<PorusHandler> ());
		} else 
		{
			Debug.Log ("GameStarter not found");
		}
	}
}
