/*
 * Destroys its own GameObject timeToKill seconds after Awake, through a coroutine started there.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/*
 * ======================================================================================
 * 
 * DESCRIPTION - Destroys this object after a set amount of time.
 * 
 * ======================================================================================
 */

public class TargetDamage : MonoBehaviour {
	public float timeToKill;

	void Awake()
	{
		StartCoroutine("KillMe");
	}

	IEnumerator KillMe()
	{
		// WaitForSeconds uses scaled time, so a timeScale of zero delays the destroy.
		yield return new WaitForSeconds(timeToKill);
		Destroy(transform.gameObject);
	}
}
