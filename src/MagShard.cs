/*
 * Makes a rigidbody that the player pulls or pushes while in magnet form. When the player is in
 * the trigger with the alt controller on, the body becomes non-kinematic and Movement adds
 * acceleration along the line to the player on each physics step. The push is toward the player
 * when bLeftTrigger is set and away otherwise. Switching to normal form or leaving freezes it by
 * zeroing velocity and making it kinematic, and the cleared bActive also ends Movement. Reset
 * moves it back to where it started.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(Rigidbody))]
public class MagShard : Enemy 
{
	/// <summary>
	/// Guards against starting a second Movement coroutine.
	/// </summary>
	bool bActive = false;
	Transform player;
	Transform localTrans;

	Vector3 origPos;

	public override void Start()
	{
		localTrans = transform;
		origPos = transform.position;
	}


	void OnTriggerEnter(Collider collider)
	{
		if(collider.CompareTag("Player"))
		{
			// Cached on first contact; Movement reads it every step.
			if(player == null)
				player = collider.transform;

			if(CharAttrib.cAttrib.GetForm() == (int)CharState.ALTFORM.MAGNET && CharAttrib.cAttrib.AltControllerIsOn() && !bActive)
			{
				bActive = true;
				localTrans.GetComponent<Rigidbody>().isKinematic = false;
				StartCoroutine("Movement");
			}
		}
	}

	void OnTriggerStay(Collider collider)
	{
		if(collider.CompareTag("Player"))
		{
			if(CharAttrib.cAttrib.GetForm() == (int)CharState.ALTFORM.MAGNET && CharAttrib.cAttrib.AltControllerIsOn() && !bActive)
			{
				bActive = true;
				localTrans.GetComponent<Rigidbody>().isKinematic = false;
				StartCoroutine("Movement");
			}
			else if(bActive && CharAttrib.cAttrib.GetBNormal())
			{
				bActive = false;
				localTrans.GetComponent<Rigidbody>().velocity = Vector3.zero;
				localTrans.GetComponent<Rigidbody>().isKinematic = true;
			}
		}
	}

	void OnTriggerExit(Collider collider)
	{
		if(collider.CompareTag("Player") && bActive)
		{
			bActive = false;
			localTrans.GetComponent<Rigidbody>().velocity = Vector3.zero;
			localTrans.GetComponent<Rigidbody>().isKinematic = true;
		}
	}

	//Move to the position of the player
	IEnumerator Movement()
	{
		int direction = 0;

		while(bActive)
		{
			if(GameMaster.gMaster.bLeftTrigger)
			{
				direction = 1;
			}
			else
			{
				direction = -1;
			}

			// fVariable, from Enemy, sets the acceleration strength.
			localTrans.GetComponent<Rigidbody>().AddForce(Vector3.Normalize(player.position - localTrans.position) * fVariable * direction, ForceMode.Acceleration);
			yield return new WaitForFixedUpdate();
		}
	}

	public override void Reset()
	{
		// Reset can run before Start, so it captures the start position itself.
		if(localTrans == null)
		{
			localTrans = transform;
			origPos = localTrans.position;
		}

		localTrans.position = origPos;
		if(!localTrans.GetComponent<Rigidbody>().isKinematic)
			localTrans.GetComponent<Rigidbody>().velocity = Vector3.zero;
	}
}
