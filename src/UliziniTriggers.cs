/*
 * Event hooks that show a plant aura effect or play one of the first three sfx clips at half the
 * source's volume. Awake replaces the assigned source with this object's own AudioSource.
 */
using UnityEngine;

public class UliziniTriggers : MonoBehaviour
{
		public GameObject pEffect;
		public AudioClip[] sfx;
		public AudioSource aSource;

		void Awake ()
		{
				aSource = GetComponent<AudioSource> ();
		}

		//Effects
		public void ActivatePlantAura ()
		{
				pEffect.SetActive (true);
		}

		//Sound Effects
		public void SoundEffect1 ()
		{
				aSource.PlayOneShot (sfx [0], aSource.volume * 0.5f);
		}

		public void SoundEffect2 ()
		{
				aSource.PlayOneShot (sfx [1], aSource.volume * 0.5f);
		}

		public void SoundEffect3 ()
		{
				aSource.PlayOneShot (sfx [2], aSource.volume * 0.5f);
		}
}
