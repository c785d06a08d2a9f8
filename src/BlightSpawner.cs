/*
 * Spawns a BlightMaster above itself, but only when bNoSpawn is set; SpawnDied sets it when the
 * current ring is gone. Its looping sound fades in on every Spawn call and fades out when a ring
 * attaches to the player.
 */
using UnityEngine;
using System.Collections;

public class BlightSpawner : Enemy
{
	public GameObject bMaster;
	public GameObject blight;
	bool bNoSpawn;
	public AudioSource aSource;
	float coreVol;

	public override void Start()
	{
		aSource = GetComponent<AudioSource>();
		coreVol = aSource.volume;
		base.Start();
		bNoSpawn = true;
		Spawn();
	}
	
	public void Spawn()
	{
		StartCoroutine("FadeInSound");
		if(bNoSpawn)
		{
			// Places the ring two units up and slightly to the left of the spawner, and gives it
			// this spawner so it can report back.
			blight = Instantiate(bMaster, transform.position + new Vector3(-0.25f, 2, 0), Quaternion.identity);
			blight.GetComponent<BlightMaster>().SetSpawner(transform);
			bNoSpawn = false;
		}
	}

	public override void Reset ()
	{
		if(blight != null)
		{
			// The ring's Reset calls SpawnDied, which already spawns a new ring. The Spawn that
			// follows then only restarts the fade-in.
			blight.GetComponent<BlightMaster>().Reset();
			Spawn();
		}
		else
		{
			Spawn();
		}
	}

	public void SpawnDied()
	{
		bNoSpawn = true;
		Spawn();
	}

	public void Attached()
	{
		StartCoroutine("FadeOutSound");
	}

	IEnumerator FadeOutSound()
	{
		while(aSource.volume > 0)
		{
			aSource.volume -= (Time.deltaTime * 1.5f);
			yield return new WaitForEndOfFrame();
		}
		aSource.Stop();
	}

	IEnumerator FadeInSound()
	{
		aSource.Play();
		// Raises the volume by 0.5 per second until it reaches the starting volume scaled by the
		// global sfxVol.
		while(aSource.volume < coreVol * GameMaster.gMaster.sfxVol)
		{
			aSource.volume += Time.deltaTime * 0.5f;
			yield return new WaitForEndOfFrame();
		}
	}
}
