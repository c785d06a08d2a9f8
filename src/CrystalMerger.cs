using UnityEngine;

/// <summary>
/// Takes the five crystal shards the player brings, each into its own slot; once all five have
/// settled they merge into one crystal.
/// </summary>
public class CrystalMerger : MonoBehaviour {

	public Transform[] slots;			//where shards 1 to 5 settle
	public GameObject mergedCrystal;	//shown once all five shards have settled

	CrystalShard[] shards = new CrystalShard[5];
	bool bMerged;

	public void Shard1(CrystalShard shard)
	{
		AddShard(shard, 0);
	}

	public void Shard2(CrystalShard shard)
	{
		AddShard(shard, 1);
	}

	public void Shard3(CrystalShard shard)
	{
		AddShard(shard, 2);
	}

	public void Shard4(CrystalShard shard)
	{
		AddShard(shard, 3);
	}

	public void Shard5(CrystalShard shard)
	{
		AddShard(shard, 4);
	}

	void AddShard(CrystalShard shard, int slot)
	{
		shard.SetMergeTarget(slots[slot].position);
		shards[slot] = shard;
	}

	void Update()
	{
		if (bMerged)
		{
			return;
		}

		int settled = 0;
		for (int i = 0; i < shards.Length; i++)
		{
			if (shards[i] != null)
			{
				Transform t = shards[i].transform;
				// Lerps at rate 5; a shard within 0.05 units counts as settled.
				t.position = Vector3.Lerp(t.position, slots[i].position, Time.deltaTime * 5);
				if (Vector3.Distance(t.position, slots[i].position) <= 0.05f)
				{
					settled++;
				}
			}
		}

		if (settled == shards.Length)
		{
			bMerged = true;
			foreach (CrystalShard shard in shards)
			{
				shard.DisableMesh();
			}
			mergedCrystal.SetActive(true);
		}
	}

	/// <summary>
	/// Respawn: the shards go back to the level, so the slots are emptied.
	/// </summary>
	public void Reset()
	{
		shards = new CrystalShard[5];
		bMerged = false;
		mergedCrystal.SetActive(false);
	}
}
