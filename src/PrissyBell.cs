using UnityEngine;
using System.Collections;

/// <summary>
/// Surface-walking enemy that sticks to whatever it touches and turns harmless once neutralized.
/// </summary>
public class PrissyBell : Enemy
{
	// Particle system for neutral transformation effects
	public ParticleSystem transformAura;

	// Neutral form
	public SkinnedMeshRenderer neutralForm;

	// Enemy form
	public SkinnedMeshRenderer normalForm;

	public float speed;
	public Transform referenceTransform;
	public Animator anim;
	public Collider damageVolume;
	public AnimatorStateInfo nextState;

	// Enemy Rigidbody forward vector direction
	public Vector3 direction;

	public bool bAttack;
	public bool bNormal;
	public bool bMove;
	public bool bSleep;
	public Vector3 origPOS;
	private Vector3 surfaceNormal;

	// Patrol direction (1 or -1)
	public int positionDir;
	public bool bNeutralized;
	private bool bSwitcher;
	public Transform localTrans;

	void OnCollisionEnter()
	{
		// While touching a surface, gravity is turned off and drag raised, so the walker clings to
		// walls and ceilings instead of falling off.
		GetComponent<Rigidbody>().useGravity = false;
		GetComponent<Rigidbody>().drag = 5;
	}

	void OnCollisionStay()
	{
		GetComponent<Rigidbody>().useGravity = false;
		GetComponent<Rigidbody>().drag = 5;
	}

	void OnCollisionExit()
	{
		// A neutralized enemy stays kinematic and floating, so gravity is not restored for it.
		if (!bNeutralized)
		{
			GetComponent<Rigidbody>().useGravity = true;
			GetComponent<Rigidbody>().drag = 1;
			localTrans.rotation = Quaternion.identity;
		}
	}

	/// <summary>
	/// Runs before Start, so localTrans is already set when Start uses it.
	/// </summary>
	public void Awake()
	{
		// Set original position
		origPOS = transform.position;
		localTrans = transform;
	}

	public override void Start()
	{
		// Reference to animator controller
		anim = localTrans.GetComponent<Animator>();

		// Default heading until the first ground raycast replaces it.
		direction = new Vector3(-1, 0, 0);

		// Set original position
		origPOS = localTrans.position;

		// Call Resume at start
		Resume();

		if (positionDir < 0)
		{
			// A negative patrol direction mirrors the model on X so it faces the way it walks.
			localTrans.localScale = new Vector3(localTrans.localScale.x * -1, localTrans.localScale.y, localTrans.localScale.z);
		}

		else
		{
			localTrans.localScale = new Vector3(localTrans.localScale.x, localTrans.localScale.y, localTrans.localScale.z);
		}
	}

	IEnumerator Moving()
	{
		while (bMove && !bSleep)
		{
			if (GameMaster.gMaster.GetPlayerTransform() != null)
			{
				// Beyond 50 units from the player the animator is switched off and no force is
				// applied, but the loop keeps polling.
				if (Vector3.Distance(GameMaster.gMaster.GetPlayerTransform().position, localTrans.position) < 50)
				{
					anim.enabled = true;
					Move();
				}

				else
				{
					anim.enabled = false;
				}
			}

			// This function will yield until the next move call (FixedUpdate)
			yield return new WaitForFixedUpdate();
		}
	}

	IEnumerator AnimationSwitcher()
	{
		while (bSwitcher)
		{
			AnimationHandler();
			yield return new WaitForEndOfFrame();
		}
	}

	IEnumerator Grow()
	{
		// Matches the neutral mesh width to a third of the body scale, keeping any mirroring.
		neutralForm.transform.localScale = new Vector3(localTrans.localScale.x / 3, 1, 1);

		// Blend shape rises by 150 per second, so it takes about two thirds of a second to reach
		// 100.
		while (neutralForm.GetBlendShapeWeight(0) < 100)
		{
			neutralForm.SetBlendShapeWeight(0, neutralForm.GetBlendShapeWeight(0) + Time.deltaTime * 150);
			yield return new WaitForEndOfFrame();
		}

		bSleep = true;
		transformAura.gameObject.SetActive(true);
	}

	public override void Attack()
	{
		// Kinematic while attacking so physics does not push it mid-attack.
		GetComponent<Rigidbody>().isKinematic = true;

		damageVolume.enabled = true;

		bMove = false;

		bAttack = true;

		bSwitcher = true;
		StartCoroutine("AnimationSwitcher");
	}

	public override void Resume()
	{
		// Does nothing once neutralized; Reset clears that flag first.
		if (!bNeutralized)
		{
			damageVolume.enabled = false;

			bNormal = true;

			bSwitcher = true;
			StartCoroutine("AnimationSwitcher");

			bSleep = false;
			
			bMove = true;
			GetComponent<Rigidbody>().isKinematic = false;
			GetComponent<Rigidbody>().useGravity = true;

			neutralForm.SetBlendShapeWeight(0, 0);
			neutralForm.GetComponent<Renderer>().enabled = false;
			normalForm.GetComponent<Renderer>().enabled = true;

			StartCoroutine("Moving");
		}
	}

	public override void Reset()
	{
		// Stop all coroutines
		StopAllCoroutines();

		// Enable all children
		localTrans.gameObject.BroadcastMessage("Enable", SendMessageOptions.DontRequireReceiver);

		localTrans.position = origPOS;
		localTrans.GetComponent<Collider>().isTrigger = false;

		localTrans.GetComponent<Rigidbody>().isKinematic = false;

		// Cleared before Resume, which returns early while neutralized.
		bNeutralized = false;

		ResetAnim();

		Resume();

		// Done after Resume so the body, now non-kinematic again, starts its next run from rest.
		GetComponent<Rigidbody>().velocity = Vector3.zero;

		transformAura.gameObject.SetActive(false);
	}

	public void Move()
	{
		// bool to check ground
		bool grounded;

		// Origin of ray cast
		Vector3 position = referenceTransform.position;

		// Direction the ray is going
		Vector3 down = -referenceTransform.up;

		// Ray cast obj
		RaycastHit hitObj;

		// Ground check
		grounded = Physics.Raycast(position, down, out hitObj, 1);

		// If grounded, find just the current surface normal its on
		if (grounded)
		{
			// If the surface normal changes (not nessesary)
			if (surfaceNormal != hitObj.normal)
			{
				// Rotate the references that are on the surface along the object
				SurfaceAlign(hitObj.normal);

				// Rotation of object along the surface
				if (positionDir == 1)
				{
					// Swapping normal x and y and negating one gives a vector tangent to the
					// surface; the sign picks the walking side. A floor normal (0,1,0) gives
					// (1,0,0) or (-1,0,0).
					direction = new Vector3(hitObj.normal.y, -hitObj.normal.x, hitObj.normal.z);
				}
				else
				{
					direction = new Vector3(-hitObj.normal.y, hitObj.normal.x, hitObj.normal.z);
				}
			}
			
			// Set the old normal to the current
			surfaceNormal = hitObj.normal;
		}

		// Move forward
		GetComponent<Rigidbody>().AddForce(direction * speed, ForceMode.Acceleration);

		// Speed is capped at 1.5 only while clinging with gravity off, so falls are not slowed.
		if (GetComponent<Rigidbody>().velocity.magnitude > 1.5f && !GetComponent<Rigidbody>().useGravity)
		{
			GetComponent<Rigidbody>().velocity = Vector3.ClampMagnitude(GetComponent<Rigidbody>().velocity, 1.5f);
		}
	}

	public virtual void AnimationHandler()
	{
		nextState = anim.GetNextAnimatorStateInfo(0);

		// Sets a bool until the animator reports that state as next, then clears the bool and ends
		// AnimationSwitcher.
		if (bNormal)
		{
			if (nextState.IsName("Base.Walk"))
			{
				bNormal = false;
				bSwitcher = false;
				anim.SetBool("Walk", false);
			}

			else
			{
				ResetAnim();
				anim.SetBool("Walk", true);
			}
		}

		else if (bAttack)
		{
			if (nextState.IsName("Base.Attack"))
			{
				bAttack = false;
				bSwitcher = false;
				anim.SetBool("Attack", false);
			}

			else
			{
				ResetAnim();
				anim.SetBool("Attack", true);
			}
		}
	}

	public virtual void ResetAnim()
	{
		// Set all animation bools back to false
		anim.SetBool("Walk", false);
		anim.SetBool("Attack", false);
	}

	public override void Sleep()
	{
		bSleep = true;
		GetComponent<Rigidbody>().useGravity = false;
	}

	public override void Neutral()
	{
		// Guard makes repeat calls harmless, so the sound and Grow run once.
		if (!bNeutralized)
		{
			base.Neutral();

			// Disable Animator
			anim.enabled = false;

			// Enable particle system
			transformAura.gameObject.SetActive(true);

			// Disable all children
			localTrans.gameObject.BroadcastMessage("Disable", SendMessageOptions.DontRequireReceiver);

			// Play audio
			GetComponent<AudioSource>().Play();

			// Stop moving
			bNeutralized = true;
			StartCoroutine("Grow");
			bMove = false;
			GetComponent<Rigidbody>().isKinematic = true;
			GetComponent<Rigidbody>().useGravity = false;
			// As a trigger it no longer blocks the player.
			localTrans.GetComponent<Collider>().isTrigger = true;
			normalForm.GetComponent<Renderer>().enabled = false;
			neutralForm.GetComponent<Renderer>().enabled = true;
		}
	}

	public override void Flip()
	{
		positionDir *= -1;
		// Direction is reversed right away, so the walker turns before the next surface normal
		// change.
		direction *= -1;

		localTrans.localScale = new Vector3(localTrans.localScale.x * -1, localTrans.localScale.y, localTrans.localScale.z);
	}

	void SurfaceAlign(Vector3 normal)
	{
		// GameObject axis' calculation between the objects Up vector and surface normal and adds the initial object rotation
		Quaternion newSurfaceAlignment = Quaternion.FromToRotation(-localTrans.up, -normal) * localTrans.rotation;

		// Set the old surface alignment to the new surface alignment
		referenceTransform.rotation = newSurfaceAlignment;
	}

	void NormalForm()
	{
		// Lerp only nears 100, so it stops at 99 instead of waiting for an exact 100.
		if (neutralForm.GetBlendShapeWeight(0) < 99)
		{
			neutralForm.SetBlendShapeWeight(0, Mathf.Lerp(neutralForm.GetBlendShapeWeight(0), 100, Time.deltaTime * 5));
		}

		else
		{
			bSleep = true;
			transformAura.gameObject.SetActive(false);
		}
	}
}
