/*
 * Drains the player's power gels while a "Player"-tagged collider stays in this trigger. The Steal
 * coroutine removes one gel and spawns a DummyPowerGel every half second. Trigger enter starts it,
 * stay keeps the spawn position current, and exit, Reset or Disable stop it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PowerGelStealer : MonoBehaviour
{
	public Transform pGel;
	public bool bTouching;
	Vector3 playerPos;
	Transform dummyGel;
	bool bEnable;

	void Start()
	{
		bEnable = true;
	}

	IEnumerator Steal()
	{
		while (bTouching && bEnable)
		{
			// At zero nothing is taken, but the loop keeps polling while touching.
			if (CharAttrib.cAttrib.GetPowerGels() != 0)
			{
				CharAttrib.cAttrib.SetPowerGels(-1);
				dummyGel = Instantiate<Transform>(pGel, playerPos, Quaternion.identity);
				dummyGel.GetComponent<DummyPowerGel>().SetPlayer(transform);
			}

			yield return new WaitForSeconds(0.5f);
		}
	}

	void OnTriggerEnter(Collider collider)
	{
		if (CharAttrib.cAttrib.GetMegaMode() && collider.CompareTag("Mega"))
		{
			playerPos = collider.transform.position;
			CharAttrib.cAttrib.SetPowerGels(-1);
			dummyGel = Instantiate<Transform>(pGel, playerPos, Quaternion.identity);
			dummyGel.GetComponent<DummyPowerGel>().SetPlayer(transform);
			bTouching = true;
			// StartCoroutine runs Steal's first pass at once, so a Mega entry with two or more
			// gels loses two gels immediately.
			StartCoroutine("Steal");
		}

		else if (collider.CompareTag("Player"))
		{
			playerPos = collider.transform.position;
			bTouching = true;
			StartCoroutine("Steal");
		}
	}

	void OnTriggerStay(Collider collider)
	{
		if (collider.CompareTag("Player"))
		{
			playerPos = collider.transform.position;
			bTouching = true;
		}
	}

	void OnTriggerExit(Collider collider)
	{
		if (collider.CompareTag("Player"))
		{
			StopCoroutine("Steal");
			bTouching = false;
		}
	}

	public void Reset()
	{
		bEnable = true;
		StopCoroutine("Steal");
		bTouching = false;
		transform.GetComponent<Collider>().enabled = true;
	}

	public void Disable()
	{
		bEnable = false;
		StopCoroutine("Steal");
		bTouching = false;
		// Turning off the collider stops trigger events until Reset enables it again.
		transform.GetComponent<Collider>().enabled = false;
	}
}
