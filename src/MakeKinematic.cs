/*
 * Freezes a rigidbody with a sound when it touches a Solid-tagged collider; Enable releases it to
 * fall under gravity.
 */
using UnityEngine;

public class MakeKinematic : MonoBehaviour 
{
	public Rigidbody rBody;
	public AudioSource aSource;
	
	void OnTriggerEnter(Collider collider)
	{
		if(collider.CompareTag("Solid"))
		{
			aSource.volume = GameMaster.gMaster.sfxVol;
			aSource.Play();
			rBody.isKinematic = true;
		}
	}

	public void Enable()
	{
		rBody.isKinematic = false;
		rBody.useGravity = true;
	}
}
