/*
 * A trap that captures the player only in the water alternate form with the alternate controller
 * on. It disables player control, makes the player's Rigidbody kinematic, and pulls the player to
 * its centre while squeezing the plant's first blend shape. It then deals two damage.
 */
using UnityEngine;
using System.Collections;

public class Sponge : Enemy {

	//INSPECTOR VERIABLES
	public SkinnedMeshRenderer plant;
	public AudioClip sfx;
	public ParticleSystem pSystem;
	//BOOLEAN VARIABLES
	bool bActive, bMoving;
	Transform player;
	float blendWeight;
	AudioSource aSource;

	public override void Start()
	{
		aSource = GetComponent<AudioSource>();
		bActive = true;
		blendWeight = 100;
	}

	IEnumerator PauseRespawn()
	{
		aSource.PlayOneShot(sfx, GameMaster.gMaster.sfxVol);
		pSystem.Play();
		while (bMoving)
		{
			// The weight drops 3.5 per frame from 100. The step from 72 reaches 68.5, and the next
			// frame sets it to 70, where it stays.
			if (blendWeight < 70)
			{
				blendWeight = 70;
			}
			else
			{
				blendWeight -= 3.5f;
			}
			plant.SetBlendShapeWeight(0, blendWeight);
			player.position = Vector3.Lerp(player.position, transform.position, Time.deltaTime * fVariable);
			// The pull ends once the player is within 0.1 units; damage is applied only after
			// that.
			if (Vector3.Distance(player.position, transform.position) < 0.1f)
			{
				bMoving = false;
			}
			yield return new WaitForEndOfFrame();
		}

		CharAttrib.cAttrib.UpdateHealth(-2);
    }

	void OnTriggerStay(Collider collider)
    {
		if(collider.CompareTag("Player") && bActive && CharAttrib.cAttrib.GetForm() == (int)CharState.ALTFORM.WATER && CharAttrib.cAttrib.AltControllerIsOn())
        {
			player = collider.transform;
			bActive = false;
			bMoving = true;
			GameMaster.gMaster.DisablePlayer();
			player.GetComponent<Rigidbody>().isKinematic = true;
			StartCoroutine("PauseRespawn");
        }
    }

	void OnTriggerExit()
    {
		// Re-arms whenever anything leaves the trigger.
		bActive = true;
    }

    public override void Reset()
    {
		blendWeight = 100;
		plant.SetBlendShapeWeight(0, blendWeight);
    }
}
