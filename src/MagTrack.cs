/*
 * Moves the player along a magnetic track. While the player's non-kinematic body is fully inside
 * the track bounds in magnet form with the alt controller on, its velocity is set along the
 * track's right axis: negative while bLeftTrigger is held, positive otherwise. During this,
 * GameMaster disables player gravity and a sound fades in. Switching to normal or another form
 * restores gravity and fades the sound out. Leaving does the same and adds half the current
 * velocity. TurnOff also deactivates the object.
 */
using UnityEngine;
using System.Collections;

public class MagTrack : MonoBehaviour 
{
	/// <summary>
	/// Speed in units per second; the player's velocity is replaced with it, not added to.
	/// </summary>
	public float forceIntensity;
	/// <summary>
	/// Shrinks the accepted area on each side of the track by this amount.
	/// </summary>
	public float edgeOffset = 0;
	Transform localTrans;

	public Material mat;
	public AudioSource aSource;

	void Start()
	{
		localTrans = transform;
	}
	
	void OnTriggerStay(Collider collider)
	{
		if(collider.CompareTag("Player"))
		{
			if(CharAttrib.cAttrib.AltControllerIsOn() && CharAttrib.cAttrib.GetForm() == (int)CharState.ALTFORM.MAGNET && GameMaster.gMaster.bLeftTrigger && !collider.GetComponent<Rigidbody>().isKinematic)
			{
				if(IsInside(collider))
				{
					// Without this check FadeInSound would restart on every physics step.
					if(!aSource.isPlaying)
					{
						StartCoroutine("FadeInSound");
					}

					GameMaster.gMaster.DisablePlayerGrav();
					GameMaster.gMaster.SetMagVolume(true);
					collider.GetComponent<Rigidbody>().velocity = -localTrans.right * forceIntensity;
				}
			}
			else if(CharAttrib.cAttrib.AltControllerIsOn() && CharAttrib.cAttrib.GetForm() == (int)CharState.ALTFORM.MAGNET && !GameMaster.gMaster.bLeftTrigger && !collider.GetComponent<Rigidbody>().isKinematic)
			{
				if(IsInside(collider))
				{
					if(!aSource.isPlaying)
					{
						StartCoroutine("FadeInSound");
					}

					GameMaster.gMaster.DisablePlayerGrav();
					GameMaster.gMaster.SetMagVolume(true);
					collider.GetComponent<Rigidbody>().velocity = localTrans.right * forceIntensity;
				}
			}

			else if(CharAttrib.cAttrib.GetBNormal() || CharAttrib.cAttrib.GetForm() != (int)CharState.ALTFORM.MAGNET)
			{
				if(aSource.isPlaying)
				{
					// Stopped before starting so only one fade-out runs at a time.
					StopCoroutine("FadeOutSound");
					StartCoroutine("FadeOutSound");
				}

				GameMaster.gMaster.SetMagVolume(false);
				GameMaster.gMaster.EnablePlayerGrav();
			}
		}
	}
	
	void OnTriggerExit(Collider collider)
	{
		if(collider.CompareTag("Player"))
		{
			//Fade sound
			GameMaster.gMaster.SetMagVolume(false);
			GameMaster.gMaster.EnablePlayerGrav();

			StopCoroutine("FadeOutSound");
			StartCoroutine("FadeOutSound");

			if(!collider.GetComponent<Rigidbody>().isKinematic && CharAttrib.cAttrib.AltControllerIsOn() && CharAttrib.cAttrib.GetForm() == (int)CharState.ALTFORM.MAGNET)
			{
				//Add momentum while player is alt
				collider.GetComponent<Rigidbody>().velocity += collider.GetComponent<Rigidbody>().velocity * 0.5f;
			}
		}
	}


	//Check if the player is within the bounds
	bool IsInside(Collider collider)
	{
		//X-axis
		if(collider.transform.position.x < localTrans.position.x + localTrans.GetComponent<Collider>().bounds.extents.x - (collider.bounds.extents.x + edgeOffset))
		{
			// Compares centres against the track's extents, inset by the player's extents plus
			// edgeOffset, so the whole player box must lie inside on X and Y; Z is not checked.
			// With a track at x 0, extent 5, player extent 1 and offset 0.5, x must be between
			// -3.5 and 3.5.
			if(collider.transform.position.x > localTrans.position.x - localTrans.GetComponent<Collider>().bounds.extents.x + collider.bounds.extents.x + edgeOffset)
			{
				//Y-axis
				if(collider.transform.position.y < localTrans.position.y + localTrans.GetComponent<Collider>().bounds.extents.y - (collider.bounds.extents.y + edgeOffset))
				{
					if(collider.transform.position.y > localTrans.position.y - localTrans.GetComponent<Collider>().bounds.extents.y + collider.bounds.extents.y + edgeOffset)
					{
						return true;
					}
					else
						return false;
				}
				else
					return false;
			}
			else
				return false;
		}
		else
			return false;
	}


	public void TurnOff()
	{
		GameMaster.gMaster.SetMagVolume(false);
		GameMaster.gMaster.EnablePlayerGrav();
		transform.gameObject.SetActive(false);
	}

	public Material GetMaterial()
	{
		return mat;
	}

	IEnumerator FadeInSound()
	{
		aSource.Play();

		// Volume rises 2 per second until it reaches sfxVol, possibly overshooting slightly.
		while(aSource.volume < GameMaster.gMaster.sfxVol)
		{
			aSource.volume += Time.deltaTime * 2;
			yield return new WaitForEndOfFrame();
		}
	}

	IEnumerator FadeOutSound()
	{
		// Halts any fade-in so the two coroutines do not fight over the volume.
		StopCoroutine("FadeInSound");

		while(aSource.volume > 0)
		{
			aSource.volume -= Time.deltaTime * 2;
			yield return new WaitForEndOfFrame();
		}

		// Snaps to exactly zero because the loop can overshoot below it.
		aSource.volume = 0;
		aSource.Stop();
	}
}
