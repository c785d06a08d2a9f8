/*
 * Deactivates its own GameObject half a second after Awake, through a coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/*
 * ======================================================================================
 * 
 * Deactivates this object shortly after it wakes.
 * 
 * ======================================================================================
 */

public class TurnOff : MonoBehaviour{
	void Awake()
	{
		StartCoroutine("Deactivate");
	}

	IEnumerator Deactivate()
	{
		yield return new WaitForSeconds(0.5f);
		// The object stays in the scene, but Awake does not run again if it is reactivated, so no
		// second timer starts.
		transform.gameObject.SetActive(false);
	}
}
