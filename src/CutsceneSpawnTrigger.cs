/*
 * When the PlayerBody-tagged collider enters, shows the effect object and plays the clip at volume
 * scaled by the global sfxVol.
 */
using UnityEngine;

public class CutsceneSpawnTrigger : MonoBehaviour
{
	public GameObject pfx;
	public AudioSource aSource;
	public AudioClip sfx;

	void OnTriggerEnter(Collider other)
	{
		if(other.CompareTag("PlayerBody"))
		{
			pfx.SetActive(true);
			aSource.PlayOneShot(sfx, aSource.volume * GameMaster.gMaster.sfxVol);
		}
	}
}
