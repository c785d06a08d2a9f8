/*
 * A flipping spike board with two modes. In timed mode, AutoFlip loops forever after delayFlip,
 * alternating up and down flips and toggling the board colour between red and green half a second
 * before each flip. Otherwise it flips up when the player enters and back down when a living
 * player leaves.
 */
using UnityEngine;
using System.Collections;

public class SpikeFlipper : Enemy
{

	public bool bDisableAudio;
	public MeshRenderer wood;

	public bool bTimed;
	public float delayFlip;
	public float flipFrequency;

	public AudioClip clip;
	public Animation anim;
	float colorSwitchTime;
	bool bTrigger = true;

	AudioSource aSource;

	// Use this for initialization
	public override void Start()
	{
		aSource = GetComponent<AudioSource>();

		// A zero frequency falls back to 4 seconds.
		if (flipFrequency == 0)

		{
			flipFrequency = 4;
		}

		// Each half-cycle waits colorSwitchTime and then 0.5 s, so it lasts exactly flipFrequency.
		// With 4, the colour changes at 3.5 s and the next flip comes at 4 s.
		colorSwitchTime = flipFrequency - 0.5f;

		if (bTimed)
		{
			wood.GetComponent<Renderer>().material.color = Color.red;
			StartCoroutine("AutoFlip");
		}
	}

	void OnTriggerEnter(Collider collider)
	{
		if (bTimed)
		{
			return;
		}

		// bTrigger blocks repeat up-flips until the exit flips the board down again.
		if (collider.CompareTag("Player") && bTrigger)
		{
			aSource.PlayOneShot(clip, aSource.volume * GameMaster.gMaster.sfxVol);
			bTrigger = false;
			anim.Play("UpRightFlip");
		}
	}

	void OnTriggerExit(Collider collider)
	{
		if (bTimed)
		{
			return;
		}

		if (collider.CompareTag("Player") && CharAttrib.cAttrib.IsAlive())
		{
			aSource.PlayOneShot(clip, aSource.volume * GameMaster.gMaster.sfxVol);
			anim.Play("DownFlip");
			bTrigger = true;
		}
	}

	/// <summary>
	/// Timed boards keep cycling; only triggered boards are put back down and re-armed.
	/// </summary>
	public override void Reset()
	{
		if(bTimed)
        {
			return;
        }

		bTrigger = true;
		anim.Play("DownFlip");
	}

	IEnumerator AutoFlip()
	{
		yield return new WaitForSeconds(delayFlip);

		while (true)
		{
			if (!bDisableAudio)
			{
				aSource.PlayOneShot(clip, aSource.volume * GameMaster.gMaster.sfxVol);
			}
			anim.Play("UpRightFlip");

			yield return new WaitForSeconds(colorSwitchTime);

			if(wood.GetComponent<Renderer>().material.color == Color.green)
            {
				wood.GetComponent<Renderer>().material.color = Color.red;
            }
			else
            {
				wood.GetComponent<Renderer>().material.color = Color.green;
			}

			yield return new WaitForSeconds(0.5f);

			if (!bDisableAudio)
			{
				aSource.PlayOneShot(clip, aSource.volume * GameMaster.gMaster.sfxVol);
			}
			anim.Play("DownFlip");

			yield return new WaitForSeconds(colorSwitchTime);

			if (wood.GetComponent<Renderer>().material.color == Color.green)
			{
				wood.GetComponent<Renderer>().material.color = Color.red;
			}
			else
			{
				wood.GetComponent<Renderer>().material.color = Color.green;
			}

			yield return new WaitForSeconds(0.5f);

		}
	}
}
