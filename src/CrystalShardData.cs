/*
 * Stores the start positions of the shards, with five slots by index. Reset puts them back there
 * with zero rotation, and GetCrystalShards returns the same array.
 */
using UnityEngine;

public class CrystalShardData : Enemy
{
	public CrystalShard[] shards;
	
	Vector3[] origPos = new Vector3[5];

	void Awake()
	{
		for(int i = 0; i < shards.Length; ++i)
		{
			origPos[i] = shards[i].transform.position;
		}
	}

	public override void Reset ()
	{
		bToggle = false;
		for(int i = 0; i < shards.Length; ++i)
		{
			shards[i].transform.position = origPos[i];
			shards[i].transform.rotation = Quaternion.Euler(Vector3.zero);
		}
	}
	
	public CrystalShard[] GetCrystalShards()
	{
		return shards;
	}
}
