using UnityEngine;
using System.Collections;

/// <summary>
/// Pickup: a mega gel applies its power-up on touch, while a crystal first flies to the player and
/// then adds a power point.
/// </summary>
public class PowerG : MonoBehaviour
{
	public bool bCollectible; //increases collectibles count and its individual value. Is reset in gamesave if player dies.
	public bool bRenewable; //respawns
	/// <summary>
	/// False from pickup until Enable. Respawn uses it to know the item was taken.
	/// </summary>
	protected bool bAdd;	//Gate that prevents adding bMegaGel over and over
	public GameObject glitter;	//the megagel effect
	public Animation anim;	//regen
	public AudioClip sfx;	//plays on trigger
	public bool bMegaGel;	//if gel or crystal
	public float megaDuration;
	protected bool bMove;	//for a deflated crystal moving towards a player
	protected Transform player; //for reference to the Triggering Player
	protected Vector3 origPos; //saves the initial position
	protected AudioSource aSource;
	protected Transform localTrans;
	public bool bCheckpoint;

	
	/// <summary>
	/// Respawn runs only for renewable items, restoring a taken one at the next 3-second tick after
	/// its flight.
	/// </summary>
	void Awake ()
	{
		localTrans = transform;
		if (bRenewable) 
		{
			StartCoroutine ("Respawn");
		
		}
		aSource = GetComponent<AudioSource> ();
		origPos = localTrans.position;
	}

	void Start ()
	{
		bAdd = true;
	}

	IEnumerator Respawn ()
	{
		while (true) 
		{
			yield return new WaitForSeconds (3);	//spawn rate
			if (bAdd == false && bMove == false) 
			{
				Reset ();
			}
		}
	}

	IEnumerator DestroyParticle (GameObject partGO) //for removing glitter prefab after use
	{
		yield return new WaitForSeconds (1);
		Destroy (partGO);
	}

	public virtual IEnumerator Move ()	//PowerG starting to move towards triggering player
	{
		while (bMove)
		{
			float distance = Vector3.Distance (localTrans.position, player.position);	//gets dist from player
			if (distance < 1f) 	//move is complete at min of 1f dist
			{
				bMove = false;
				// Disable runs before the sound and point, so the pickup vanishes the same frame
				// it arrives.
				Disable ();
				if (aSource.enabled) 
				{
					aSource.PlayOneShot (sfx, aSource.volume * GameMaster.gMaster.sfxVol);
				}
				UpdateCharAttrib ();//adds power point
			}

			// When far away, speed scales with distance, so at 10 units the lerp factor is
			// deltaTime*30. Near the player it uses a fixed 30.
			if (distance > 3f) 
			{
				localTrans.position = Vector3.Slerp (localTrans.position, player.position, Time.deltaTime * distance*3);  //moves
			} else 
			{
				localTrans.position = Vector3.Slerp (localTrans.position, player.position, Time.deltaTime * 30);
			}
			yield return new WaitForEndOfFrame ();
		}
	}

	void OnTriggerEnter (Collider collider)		//trigger for player touch
	{
		if (collider.CompareTag ("Player") && bAdd == true) 
		{
			bAdd = false;
			if (bMegaGel) 	//for mega gels being collected
			{
				if (glitter != null)	//glitter prefab spawned when mega gel is picked up
				{
					GameObject gO = Instantiate (glitter, localTrans.position, Quaternion.identity);
					StartCoroutine ("DestroyParticle", gO);
				}
				aSource.PlayOneShot (sfx, aSource.volume * GameMaster.gMaster.sfxVol);
				// A megaDuration of zero means the default mega duration is used.
				if (megaDuration != 0) 
				{
					CharAttrib.cAttrib.ForceMegaMode (megaDuration);	//custom mega duration
				} else 
				{
					CharAttrib.cAttrib.ForceMegaMode ();
				}
				Disable();
			} else 
			{
				if (glitter != null) 
				{
					GameObject gO = Instantiate (glitter, localTrans.position, Quaternion.identity);
					StartCoroutine ("DestroyParticle", gO);
				}
				player = collider.transform;
				bMove = true;
				StartCoroutine ("Move");
			}
		}
	}

	/// <summary>
	/// Enable also cancels any flight in progress and returns the item to its start position.
	/// </summary>
	public virtual void Enable ()	//for crystals but will make things really bad for Mega Gels so do check what you are enabling
	{
		StopCoroutine ("Move");
		localTrans.position = origPos;
		localTrans.GetComponent<Collider> ().enabled = true;
		foreach (Transform child in localTrans)
		{
			child.gameObject.SetActive (true);
		}
		bAdd = true;
	}

	public virtual void Disable ()
	{
		localTrans.GetComponent<Collider>().enabled = false;
		foreach (Transform child in localTrans) 
		{
			child.gameObject.SetActive (false);
		}
	}

	public void PlayAnim ()
	{
		anim.Play ();
	}

	public void StopAnim ()
	{
		anim.Stop ();
	}

	public virtual void Reset ()
	{
		Enable ();
	}

	public virtual void UpdateCharAttrib()
	{
		if (bCollectible) 
		{
			CharAttrib.cAttrib.AddCollectible ();
		}
		CharAttrib.cAttrib.SetPowerGels (1);
	}

	public virtual void SwapMaterial ()
	{

	}

	public virtual void CheckpointLock ()
	{
		bCheckpoint = true;
	}
}
