using UnityEngine;

/// <summary>
/// Parent of a level's collectibles. When a checkpoint is hit the game master saves the count and
/// calls LockState, which marks every collectible already taken as locked at the checkpoint.
/// </summary>
public class CollectibleCounter : MonoBehaviour
{
	void Awake()
	{
		// Registers with the game master on wake, so it must already exist.
		GameMaster.gMaster.SetCollectContainter(this);
	}

	public void LockState()
	{
		foreach (PowerG collectible in GetComponentsInChildren<PowerG>())
		{
			// A taken collectible has its collider turned off
			if (collectible.bCollectible && !collectible.GetComponent<Collider>().enabled)
			{
				collectible.CheckpointLock();
			}
		}
	}
}
