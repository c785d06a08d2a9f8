using UnityEngine;

/// <summary>
/// Spawn point, tagged SpawnPoint. Priority 0 is the level start, assigned by the game master when
/// the level loads; touching any other one makes it the respawn point and locks the camera range
/// and the collectibles at that point.
/// </summary>
public class Checkpoint : MonoBehaviour
{
	public int priority;
	public Animator anim;			// opens to let the player out
	public ParticleSystem particle;	// plays when the player spawns

	private bool bActive;			// set once touched, cleared by Reset

	void OnTriggerEnter(Collider collider)
	{
		if (collider.CompareTag("Player") && !bActive && priority != 0)
		{
			bActive = true;
			GameMaster.gMaster.Checkpoint(this);
			// Camera range and position to go back to on respawn
			GameMaster.gMaster.CaptureChkPointCamConst();
			GameMaster.gMaster.LockCamLimits();
			// Keep the collectibles gathered so far
			GameMaster.gMaster.CheckpointLock();
			OpenAnim();
			ActivateParticleEffect();
		}
	}

	// Called at level restart, the checkpoint can be taken again
	public void Reset()
	{
		bActive = false;
		CloseAnim();
	}

	public Vector3 GetPosition()
	{
		return transform.position;
	}

	public Vector3 GetTransUp()
	{
		return transform.up;
	}

	public void OpenAnim()
	{
		anim.SetBool("bOpen", true);
	}

	public void CloseAnim()
	{
		anim.SetBool("bOpen", false);
	}

	public void ActivateParticleEffect()
	{
		particle.Play();
	}
}
