/*
 * When the player enters, fades in aClip and stores musicIndex in the z of GameMaster's
 * vWorldLevelPOS.
 */
using UnityEngine;

/*
 * ======================================================================================
 * 
 * - Switches the music when the player touches the trigger
 * 
 * ======================================================================================
 */

public class SwitchMusic : MonoBehaviour {
	public LevelMusic lMusic;
	public AudioClip aClip;

	public int musicIndex;

	void OnTriggerEnter(Collider collider)
	{
		if (collider.CompareTag("Player")) 
		{
			lMusic.FadeInTrack(aClip);
			// Teleporter keeps this z when it writes x and y, so the index survives a teleport.
			GameMaster.gMaster.vWorldLevelPOS.z = musicIndex;
		}
	}
}
