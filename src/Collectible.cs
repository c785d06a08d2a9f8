using UnityEngine;
using System.Collections;

/*
 * ================================================================================================
 *
 * Base of the collectibles: on touch it flies to the player, then counts itself and hides.
 * Reset puts it back in the level.
 *
 * ================================================================================================
 */

public class Collectible : MonoBehaviour {

	public GameObject glitter;		//effect spawned on pickup
	public Animation anim;			//the visible collectible
	public AudioClip sfx;			//plays when it reaches the player
	public Material transMat;		//shown for one already collected
	protected Material origMat;
	protected bool bMove;			//flying towards the player
	protected Transform player;		//the triggering player
	protected Vector3 origPos;		//start position, restored by Reset
	protected AudioSource aSource;
	protected Transform localTrans;

	IEnumerator DestroyParticle(GameObject partGO)	//removes the glitter after use
	{
		yield return new WaitForSeconds(1);
		Destroy(partGO);
	}

	public virtual IEnumerator Move()	//flies to the triggering player
	{
		while (bMove)
		{
			float distance = Vector3.Distance(localTrans.position, player.position);
			// Within one unit counts as arrived; the collider goes off so it cannot trigger again,
			// and the loop ends after one more step.
			if (distance < 1f)	//arrived
			{
				bMove = false;
				localTrans.GetComponent<Collider>().enabled = false;
				foreach (Transform child in localTrans)
				{
					child.gameObject.SetActive(false);
				}
				aSource.PlayOneShot(sfx, aSource.volume * GameMaster.gMaster.sfxVol);
				UpdateCharAttrib();
			}
			// At a 0.02 second frame t is 0.6, so each frame covers 60% of the remaining gap.
			localTrans.position = Vector3.Slerp(localTrans.position, player.position, Time.deltaTime * 30);
			yield return new WaitForEndOfFrame();
		}
	}

	public virtual void UpdateCharAttrib()
	{
		CharAttrib.cAttrib.AddCollectible();
	}

	public virtual void Reset()
	{
		// StopCoroutine by name only stops a Move started by name; clearing bMove also ends one
		// started otherwise at its next frame.
		StopCoroutine("Move");
		bMove = false;
		localTrans.position = origPos;
		localTrans.GetComponent<Collider>().enabled = true;
		foreach (Transform child in localTrans)
		{
			child.gameObject.SetActive(true);
		}
	}
}
