using UnityEngine;

/// <summary>
/// Base of every hazard and creature. Each enemy overrides only the calls it answers; the others
/// do nothing here. Reset is the checkpoint reset, sent on respawn.
/// </summary>
public class Enemy : MonoBehaviour {

	public bool bToggle;	//one-shot latch, re-armed by Reset
	public float fVariable;	//per-enemy speed, distance or delay
	public int iVariable;	//per-enemy slot index or count
	public int iHealth;

	public virtual void Start()
	{

	}

	public virtual void Reset()
	{

	}

	public virtual void Neutral()
	{

	}

	public virtual void Attack()
	{

	}

	public virtual void AltFunction()
	{

	}

	public virtual void Stop()
	{

	}

	public virtual void Resume()
	{

	}

	public virtual void Sleep()
	{

	}

	public virtual void Flip()
	{

	}

	public virtual bool IsAlive()
	{
		return iHealth > 0;
	}

	/// <summary>
	/// One hit takes one point, so health steps down to exactly zero.
	/// </summary>
	public void Damage()
	{
		iHealth--;
	}
}
