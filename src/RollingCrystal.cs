/*
 * A physics rock whose visible part spins in proportion to its speed. Its rolling sound starts on
 * the first Solid contact and is switched on or off around a speed of 1. That cycle ends when the
 * body stops fully. Reset puts it back at its start position with zero velocity.
 */
using UnityEngine;
using System.Collections;

public class RollingCrystal : Enemy {

	Vector3 origPos;

	public Vector3 rotation;

	public Transform rollingRock;

	public AudioSource aSource;

	/// <summary>
	/// Base volume from Start; it is scaled by sfxVol each time, so the scaling does not compound.
	/// For example, 0.8 × 0.5 gives 0.4 every time.
	/// </summary>
	float currentVolume;

	bool bActive;

	Rigidbody rBody;

	void OnTriggerEnter(Collider collider)
	{

		if (collider.CompareTag ("Solid") && !bActive) {

			bActive = true;

			aSource.enabled = true;

			aSource.volume = currentVolume * GameMaster.gMaster.sfxVol;

			StartCoroutine("SoundHandler");

			StartCoroutine ("SoundDisabler");
		}
	}

	IEnumerator SoundDisabler()
	{

		while (bActive) {

			if (rBody.velocity.magnitude > 1 && !aSource.enabled) {

				aSource.enabled = true;

				aSource.volume = currentVolume * GameMaster.gMaster.sfxVol;
			} else if (rBody.velocity.magnitude < 1 && aSource.enabled) {

				aSource.enabled = false;
			}

			yield return new WaitForFixedUpdate();
		}
	}

	IEnumerator SoundHandler()
	{

		while (GetComponent<Rigidbody> ().velocity.magnitude > 0) {

			yield return new WaitForFixedUpdate();
		}

		aSource.enabled = false;

		bActive = false;
	}

	IEnumerator Rolling()
	{

		while(true) {

			// The step is deltaTime × speed × 1.5; at speed 4 with a 0.02 s step, about 12% of the
			// rotation offset is applied, and at rest the rock does not spin.
			rollingRock.rotation = Quaternion.Slerp(rollingRock.rotation, Quaternion.Euler(rotation + rollingRock.rotation.eulerAngles), Time.deltaTime * GetComponent<Rigidbody>().velocity.magnitude * 1.5f);

			yield return new WaitForFixedUpdate();
		}
	}
	
	// Use this for initialization
	public override void Start () {

		StartCoroutine("Rolling");

		origPos = transform.position;

		currentVolume = aSource.volume;
	}

	void Awake()
	{

		rBody = transform.GetComponent<Rigidbody>();
	}
	
	public override void Reset()
	{

		bActive = false;

		aSource.enabled = false;
		
		GetComponent<Rigidbody>().velocity = Vector3.zero;
		
		transform.position = origPos;
	}
}
