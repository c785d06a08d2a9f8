/*
 * When the player first enters this trigger, it activates the boss object, plays an animation and,
 * if bDisablePlayer is set, freezes the player for 2.5 seconds through GameMaster. Reset rewinds
 * the animation to its first frame and re-arms the trigger with player freezing turned back on.
 */
using UnityEngine;
using System.Collections;

public class ActivateBoss : Enemy {

    public Transform boss;
    public float timer;
    public bool bDisablePlayer;
	public Animation anim;
	bool bRunOnce;

    public override void Start()
    {
        bRunOnce = true;
    }

    void OnTriggerEnter(Collider collider)
    {
        if (collider.CompareTag("Player") && bRunOnce)
        {
			bRunOnce = false; // disable after first trigger

            boss.gameObject.SetActive(true);
            
            if (bDisablePlayer)
                StartCoroutine("StopPlayer");

			anim.Play();
        }
    }

	IEnumerator StopPlayer()
	{
		GameMaster.gMaster.DeactivateInput();
		GameMaster.gMaster.ForcePlayerForward();
		GameMaster.gMaster.DisableMovement();
		CharAttrib.cAttrib.ActivateDefaultForm();
		GameMaster.gMaster.EnableRigidY();
		GameMaster.gMaster.bLookBack = true;

		// Player control returns after this fixed delay, not after timer.
		yield return new WaitForSeconds(2.5f);

		GameMaster.gMaster.EnableDefaultRigid();
		GameMaster.gMaster.bLookBack = false;
		GameMaster.gMaster.EnableMovement();
		GameMaster.gMaster.ActivateInput();
	}

	IEnumerator DelayInput()
	{
		yield return new WaitForSeconds(timer);

		GameMaster.gMaster.EnableDefaultRigid();
	}

    public override void Reset()
    {
		// Rewind, Play, Sample, then Stop poses the object at the animation's first frame without
		// leaving it playing.
		anim.Rewind();
		anim.Play();
		anim.Sample();
		anim.Stop();

        bRunOnce = true;
        bDisablePlayer = true;
    }


}
