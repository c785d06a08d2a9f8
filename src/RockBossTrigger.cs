/*
 * A one-shot boss trigger, armed by Enemy's bToggle. On player entry it starts the boss, plays the
 * animation and runs StopPlayer. For 2.5 seconds that locks input, forces the player forward in
 * default form and holds rigidbody Y, then restores everything. Reset re-arms the trigger.
 */
using UnityEngine;
using System.Collections;

public class RockBossTrigger : Enemy 
{
	public Nonando boss;
	public Animation anim;

	void OnTriggerEnter (Collider collider)
	{
		if (collider.CompareTag ("Player") && bToggle == true) 
		{
			GameMaster.gMaster.bLookBack = true;
			bToggle = false;
			boss.Initiate ();
			anim.Play ();
			StartCoroutine ("StopPlayer");
		}
	}

	public override void Reset ()
	{
		GameMaster.gMaster.bLookBack = false;
		// Cancels StopPlayer even mid-wait, so its restore steps after the 2.5 second pause are
		// skipped.
		StopAllCoroutines ();
		bToggle = true;
		// Rewind, Play, Sample, Stop applies the first-frame pose immediately and leaves the
		// animation halted.
		anim.Rewind ();
		anim.Play ();
		anim.Sample ();
		anim.Stop ();
	}

	IEnumerator StopPlayer ()
	{
		GameMaster.gMaster.DeactivateInput ();
		GameMaster.gMaster.ForcePlayerForward ();
		GameMaster.gMaster.DisableMovement ();
		CharAttrib.cAttrib.ActivateDefaultForm ();
		GameMaster.gMaster.EnableRigidY ();
		GameMaster.gMaster.bLookBack = true;
		yield return new WaitForSeconds (2.5f);
		GameMaster.gMaster.EnableDefaultRigid ();
		GameMaster.gMaster.bLookBack = false;
		GameMaster.gMaster.EnableMovement ();
		GameMaster.gMaster.ActivateInput ();
	}
}
