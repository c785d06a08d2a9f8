/*
 * Spins localTrans, or its own transform if none is set, by speed*rotation degrees per second in a
 * per-frame coroutine, optionally after delay seconds. A zero rotation never starts the loop. Stop
 * ends the loop on the next frame, and SlowDown drains speed over time.
 */
using UnityEngine;
using System.Collections;

public class Rotator : MonoBehaviour 
{
	public bool bRotDelay;
	public float delay;
	public float speed;
	public Vector3 rotation;
	public bool bActive;
	public Transform localTrans;

	void Awake () 
	{
		if (localTrans == null)
		{
			localTrans = transform;
		}
		bActive = true;
		if (rotation != Vector3.zero) 
		{
			if (bRotDelay) 
			{
				StartCoroutine ("DelayStart");
			} else 
			{
				StartCoroutine ("Rotate");
			}
		}
	}

	IEnumerator DelayStart ()
	{
		yield return new WaitForSeconds (delay);
		StartCoroutine ("Rotate");
	}

	IEnumerator Rotate ()
	{
		while (bActive) 
		{
			localTrans.Rotate (speed * rotation * Time.smoothDeltaTime);
			yield return new WaitForEndOfFrame ();
		}
	}

	public void Stop ()
	{
		bActive = false;
	}

	public void Resume ()
	{
		bActive = true;
		// Stopping first keeps Resume from running two loops at once, which would double the spin.
		StopCoroutine ("Rotate");
		StartCoroutine ("Rotate");
	}

	public void SlowDown ()
	{
		StartCoroutine ("SlowToStop");
	}

	IEnumerator SlowToStop ()
	{
		while (speed > 0) 
		{
			// Speed falls by 2 per second, so a speed of 10 stops after about 5 seconds. It can
			// end slightly below zero.
			speed -= Time.deltaTime * 2;
			yield return new WaitForEndOfFrame ();
		}
	}
}
