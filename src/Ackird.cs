/*
 * An enemy that sits perched until the player enters its trigger. While the player is in the
 * balloon alternate form, it flies straight at the player and turns to face them. When the player
 * leaves that form, it drifts to a stop in a hovering pose. Animation changes use a handshake: a
 * local state flag and bAnimSwitch are set, then AnimationSwitcher polls each frame until the
 * animator's next state matches. Neutral either hides the body and shows a particle effect, or
 * drops it under gravity, depending on the inherited bToggle. Reset restores the start pose,
 * renderers and damage volumes.
 */
using UnityEngine;
using System.Collections;

public class Ackird : Enemy
{
	public AudioClip[] sfx;
	public Animator anim;
	public GameObject pSystem;
	public Collider[] dVolumes;

	public SkinnedMeshRenderer sMesh;
	public MeshRenderer[] mMesh;
	bool bActive;
	Vector3 origPos;
	Quaternion origRot;
	Transform playerTrans;
	AnimatorStateInfo stateInfo;
	bool bPerched;
	bool bFlying;
	bool bFlyIdle;
	/// <summary>
	/// Stays true while an animation change is pending. Tracker checks it before starting a switch,
	/// so a second switcher is never launched over a running one; the request is simply retried
	/// next frame.
	/// </summary>
	public bool bAnimSwitch;
	Transform tTrans;
	Vector3 direction;
	bool bAlert;
	bool bRunOnce;
	Rigidbody rBody;
	AudioSource aSource;
	bool bNeutralized;

	void Awake()
	{
		aSource = GetComponent<AudioSource>();
		if(transform.GetComponent<Rigidbody>() != null)
		{
			rBody = GetComponent<Rigidbody>();
		}

		// With bRunOnce set, the first switch into flight after Awake or Reset goes through the
		// attack animation (see AnimationHandler).
		bRunOnce = true;
		tTrans = transform;
		origRot = tTrans.rotation;
		// The start position and rotation are kept only so Reset can put the Ackird back.
		origPos = tTrans.position;
		
	}

	IEnumerator AnimationSwitcher()
	{
		while(bAnimSwitch)
		{
			AnimationHandler();
			yield return new WaitForEndOfFrame();
		}
	}

	/// <summary>
	/// Clears bAttack after the end of the frame, so the bool that AnimationHandler raises stays
	/// set only briefly.
	/// </summary>
	IEnumerator StopAttack()
	{
		yield return new WaitForEndOfFrame();
		anim.SetBool("bAttack", false);
	}

	/// <summary>
	/// Runs once per frame while bActive is true and is the only code that moves the Ackird. When
	/// OnTriggerExit clears bActive, the loop ends after its current pass.
	/// </summary>
	IEnumerator Tracker()
	{
		while(bActive)
		{
			stateInfo = anim.GetCurrentAnimatorStateInfo(0);
			// The chase runs only while the alternate controller is on and the form is BALLOON;
			// otherwise the else branch lets it coast.
			if(CharAttrib.cAttrib.AltControllerIsOn() && CharAttrib.cAttrib.GetForm() == (int)CharState.ALTFORM.BALLOON)
			{
				bAlert = true;
				direction = Vector3.Normalize(playerTrans.position - tTrans.position);
				// Sound and the flight switch are started only on the first chasing frame. If a
				// switch is still pending, such as the perched one queued by Reset, bFlying stays
				// false and this is tried again next frame.
				if(!bFlying && !bAnimSwitch)
				{
					if(!aSource.isPlaying)
					{
						aSource.Play();
					}
					ResetAnimLocal();
					bFlying = true;
					bAnimSwitch = true;
					StartCoroutine("AnimationSwitcher");
				}

				tTrans.position += direction * Time.deltaTime * fVariable;

				// Yaw is 180 when the player is to the right (higher x) and 0 otherwise, so the
				// model flips instead of turning smoothly.
				if(tTrans.position.x < playerTrans.position.x)
				{
					tTrans.rotation = Quaternion.Euler(0, 180.0f, 0);
				}
				else
				{
					tTrans.rotation = Quaternion.Euler(0, 0.0f, 0);
				}
			}
			else
			{
				if(bAlert)
				{
					// Eases direction toward zero by a factor of deltaTime*1.5 each frame (about
					// 0.025 at 60 fps), so the drift slows gradually instead of stopping dead.
					direction = Vector3.Slerp(direction, Vector3.zero, Time.deltaTime * 1.5f);
					tTrans.position += direction * Time.deltaTime * fVariable;
					if(!bFlyIdle && !bAnimSwitch)
					{
						ResetAnimLocal();
						bFlyIdle = true;
						bAnimSwitch = true;
						StartCoroutine("AnimationSwitcher");
					}
				}
			}
			yield return new WaitForEndOfFrame();
		}
	}
	
	void OnTriggerEnter(Collider collider)
	{
		if(collider.CompareTag("Player") && !bNeutralized && !bActive)
		{
			bActive = true;
			playerTrans = collider.transform;
			StartCoroutine("Tracker");
		}
	}

	/// <summary>
	/// Repeats the enter check, so a player already inside the trigger when bActive goes false
	/// (after Reset, for example) starts tracking again.
	/// </summary>
	void OnTriggerStay(Collider collider)
	{
		if(collider.CompareTag("Player") && !bNeutralized && !bActive)
		{
			bActive = true;
			playerTrans = collider.transform;
			StartCoroutine("Tracker");
		}
	}

	void OnTriggerExit(Collider collider)
	{
		if(collider.CompareTag("Player"))
		{
			bActive = false;
		}
	}

	/// <summary>
	/// Undoes both Neutral paths. The Rigidbody is made non-kinematic without gravity and is
	/// stilled, and StopAllCoroutines ends Tracker and any pending EnableGravity before a fresh
	/// switcher brings back the perched pose.
	/// </summary>
	public override void Reset ()
	{
		if(transform.GetComponent<Rigidbody>() != null && rBody == null)
		{
			rBody = GetComponent<Rigidbody>();
		}

		if(rBody != null)
		{
			rBody.isKinematic = false;
			rBody.useGravity = false;
			rBody.velocity = Vector3.zero;
		}
		bNeutralized = false;
		bRunOnce = true;
		StopAllCoroutines();
		bAlert = false;
		ResetAnimLocal();
		bPerched = true;
		bAnimSwitch = true;
		StartCoroutine("AnimationSwitcher");
		// Cleared after the coroutines are stopped, so the next trigger contact starts a new
		// Tracker.
		bActive = false;

		if(tTrans == null)
		{
			tTrans = transform;
		}
		tTrans.rotation = origRot;
		tTrans.position = origPos;
		sMesh.enabled = true;
		for(int i = 0; i < mMesh.Length; ++i)
		{
			mMesh[i].enabled = true;
		}
		for(int i = 0; i < dVolumes.Length; ++i)
		{
			dVolumes[i].enabled = true;
		}
		if(pSystem != null)
		{
			pSystem.SetActive(false);
		}
	}
	/// <summary>
	/// With bToggle set, the Ackird disappears behind the particle effect. Otherwise it needs a
	/// Rigidbody: it plays sfx[0] at volume scaled by the global sfxVol, disables its damage
	/// volumes and falls. Without a Rigidbody this path does nothing.
	/// </summary>
	public override void Neutral ()
	{
		if(bToggle)
		{
			bActive = false;
			bNeutralized = true;
			base.Neutral ();
			pSystem.SetActive(true);
			for(int i = 0; i < dVolumes.Length; ++i)
			{
				dVolumes[i].enabled = false;
			}
			sMesh.enabled = false;
			for(int i = 0; i < mMesh.Length; ++i)
			{
				mMesh[i].enabled = false;
			}
		}
		else
		{
			if(rBody)
			{
				base.Neutral();
				bNeutralized = true;
				aSource.PlayOneShot(sfx[0], aSource.volume * GameMaster.gMaster.sfxVol);
				for(int i = 0; i < dVolumes.Length; ++i)
				{
					dVolumes[i].enabled = false;
				}
				rBody.useGravity = true;
				bActive = false;
				// The Ackird falls for two seconds, then EnableGravity freezes it as kinematic.
				StartCoroutine("EnableGravity");
			}
		}
	}

	/// <summary>
	/// Reads the state the animator is moving into. For each local flag, if that state already
	/// matches, it clears all bools and ends the switch; otherwise it sets the matching bool. For
	/// example, after Reset the first chase sets bAttack, and once the next state is "Attack" the
	/// flying switch counts as done.
	/// </summary>
	void AnimationHandler()
	{
		stateInfo = anim.GetNextAnimatorStateInfo(0);
		if(bPerched)
		{
			if(stateInfo.IsName("Perched"))
			{
				ResetAnim();
				bAnimSwitch = false;
			}
			else
			{
				ResetAnim();
				anim.SetBool("bPerched", true);
			}
		}
		else
		{
			if(bFlying)
			{
				if(stateInfo.IsName("Flying") || stateInfo.IsName("Attack"))
				{
					ResetAnim();
					bAnimSwitch = false;
				}
				else
				{
					ResetAnim();
					if(bRunOnce)
					{
						bRunOnce = false;
						anim.SetBool("bAttack", true);
						StartCoroutine("StopAttack");
					}
					else
					{
						anim.SetBool("bFlying", true);
					}
				}
			}
			else
			{
				if(bFlyIdle)
				{
					if(stateInfo.IsName("FlyIdle"))
					{
						ResetAnim();
						bAnimSwitch = false;
					}
					else
					{
						ResetAnim();
						anim.SetBool("bFlyIdle", true);
					}
				}
			}
		}
	}

	/// <summary>
	/// Clears the animator's bools. ResetAnimLocal below clears the script's own state flags
	/// instead.
	/// </summary>
	void ResetAnim()
	{
		anim.SetBool("bPerched", false);
		anim.SetBool("bFlying", false);
		anim.SetBool("bAttack", false);
		anim.SetBool("bFlyIdle", false);
	}

	void ResetAnimLocal()
	{
		bFlying = false;
		bFlyIdle = false;
		bPerched = false;
	}

	/// <summary>
	/// Mirrors the model by flipping the sign of the x scale.
	/// </summary>
	void Turn(int iDir)
	{
		if(iDir > 0)
		{
			tTrans.localScale = new Vector3(1, 1, 1);
		}
		else
		{
			tTrans.localScale = new Vector3(-1, 1, 1);
		}
	}
	void RotateTowards()
	{
		// Looks from the player toward the Ackird, with world forward as up, so the model faces
		// away along that line; the slerp uses t = deltaTime*25.
		Quaternion targetRot = Quaternion.LookRotation(tTrans.position - playerTrans.position, Vector3.forward);
        tTrans.rotation = Quaternion.Slerp(tTrans.rotation, targetRot, Time.deltaTime * 25.0f);
	}

	IEnumerator EnableGravity()
	{
		yield return new WaitForSeconds(2.0f);
		rBody.useGravity = false;
		rBody.isKinematic = true;
	}
}
