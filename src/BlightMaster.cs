/*
 * A ring of blights. When the player touches it, it parents to the player, turns on GameMaster's
 * jump handicap and tells its spawner it has attached. Each successful jump then removes one
 * blight, and the next removal waits until the player is grounded again. When no blights remain,
 * it lifts the handicap, asks the spawner for a new ring and destroys itself half a second later.
 */
using UnityEngine;
using System.Collections;

public class BlightMaster : Enemy
{
	public Blight[] blight;
	int size;
	BlightSpawner blSpawner;
	bool bActivate;
	bool bRespawn;

	public override void Start()
	{
		bRespawn = true;
		base.Start();
		size = blight.Length;
		bToggle = true;
	}

	void OnTriggerEnter(Collider collider)
	{
		// The player's touch takes hold: the ring goes with the player, weighs its jump and each
		// jump after sheds a blight.
		if(collider.CompareTag("Player") && !bActivate)
		{
			bActivate = true;
			transform.parent = collider.transform;
			GameMaster.gMaster.EnableJumpHandicap();
			blSpawner.Attached();
			foreach(Blight b in blight)
			{
				b.UpdateTarget(collider.transform);
			}
		}
	}

	IEnumerator DelaySpawnDeath()
	{
		yield return new WaitForSeconds(0.5f);
		blSpawner.SpawnDied();
		blSpawner.Spawn();
		Destroy(gameObject);
	}

	void LateUpdate()
	{
		if(bActivate)
		{
			if(GameMaster.gMaster.JumpSuccess() && bToggle)
			{
				size--;
				// size counts the blights left, and after the decrement it is also the index of
				// the one to remove; for example, 6 becomes 5 and removes blight[5]. bToggle then
				// blocks further removals until landing.
				size = Mathf.Clamp(size, 0, 6);
				bToggle = false;
				blight[size].DestroySelf();
			}
			else if(GameMaster.gMaster.IsGrounded() && size > 0)
			{
				bToggle = true;
			}
			else if(size == 0 && bRespawn)
			{
				bRespawn = false;
				GameMaster.gMaster.DisableJumpHandicap();
				blSpawner.SpawnDied();
				blSpawner.Spawn();
				Destroy(gameObject, 0.5f);
			}
		}
	}

	public void SetSpawner(Transform spawner)
	{
		blSpawner = spawner.GetComponent<BlightSpawner>();
	}
	
	public void Destroy()
	{
		Destroy(gameObject);
	}

	/// <summary>
	/// Lifts the handicap and tells the spawner right away, then removes the ring.
	/// </summary>
	public override void Reset ()
	{
		GameMaster.gMaster.DisableJumpHandicap();
		blSpawner.SpawnDied();
		Destroy(gameObject);
	}
}
