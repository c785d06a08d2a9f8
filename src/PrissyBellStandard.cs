using UnityEngine;
using System.Collections;

/// <summary>
/// Patrolling enemy that bounces the player, turns around on meeting other enemies, and can be
/// reset.
/// </summary>
public class PrissyBellStandard : Enemy
{
	// Visual rig, flipped to face the walking direction
	public Transform rig;

	// "Death" trigger volume
	public Collider damageTrigger;

	// Is active
	public bool bActive;

	// Set the origin position
	private Vector3 vOrigin;

	// Move left or right
	public bool bFlip;

	// Can animate
	private bool bSwitcher;

	// On the fly animation clip state reference
	public AnimatorStateInfo nextState;

	// Reference to the animator controller
	private Animator anim;

	private bool bMoving;

	private void Awake()
	{
		vOrigin = transform.position;

		// Reference to the animator controller
		anim = transform.GetComponent<Animator>();
	}

	public override void Start()
	{
		bActive = true;
		StartCoroutine("Move");
	}

	void OnCollisionEnter(Collision collision)
	{
		// If the hit detector hits something with the tag "Solid"
		if (collision.transform.CompareTag("Solid") && bActive)
		{
			// Make the rigidbody kinematic while on the surface
			GetComponent<Rigidbody>().isKinematic = true;
			
			// Start moving
			if (!bMoving)
			{
				StartCoroutine("Move");
			}
		}
	}

	void OnCollisionExit(Collision collision)
	{
		// If the hit detector hits something with the tag "Solid"
		if (collision.transform.CompareTag("Solid") && bActive)
		{
			// Let physics take over again
			GetComponent<Rigidbody>().isKinematic = false;
		}
	}

	void OnTriggerEnter(Collider collider)
	{
		// If a player hits this then it will check the power type
		if (collider.CompareTag("Player") && bActive)
		{
			// If the player is in mega mode, neutralize
			if (CharAttrib.cAttrib.GetMegaMode())
			{
				Neutral();
			}

			// If the player is in form 3 with the alternate controller on, neutralize
			// Else, make the player jump
			else if (CharAttrib.cAttrib.GetForm() == (int)CharState.ALTFORM.SPIKE && CharAttrib.cAttrib.AltControllerIsOn())
			{
				Neutral();
			}

			else
			{
				// Make the player jump
				CharAttrib.cAttrib.BasicJump();

				// Neutral sapper
				Neutral();
			}
		}

		else if (collider.CompareTag("Enemy"))
		{
			// Turn around
			Flip();
		}
	}

	IEnumerator Move()
	{
		// Mark as moving
		bMoving = true;
		while (bToggle)
		{
			// This checks if the rigidbody is kinematic
			// If it is then it will be affected by "script"
			// If not, then gravity should do the work
			if (GetComponent<Rigidbody>().isKinematic)
			{
				// Flip back and forth
				if (bFlip)
				{
					// Moves along the object's own right axis, so it follows its rotation, with
					// speed set by fVariable.
					transform.position += -transform.right * Time.deltaTime * fVariable;
				}

				else
				{
					transform.position += transform.right * Time.deltaTime * fVariable;
				}

				// Keep the trigger volume with this object
				damageTrigger.transform.position = transform.position;
			}

			yield return new WaitForEndOfFrame();
		}
		// Mark as stopped
		bMoving = false;
	}

	// Switch the void to animate properly
	IEnumerator AnimationSwitcher()
	{
		while (bSwitcher)
		{
			AnimationHandler();
			yield return new WaitForEndOfFrame();
		}
	}

	public override void Neutral()
	{
		base.Neutral();

		// Turn off the trigger
		damageTrigger.enabled = false;

		// Disable the sapper
		bActive = false;

		// Stop moving
		bToggle = false;

		// Handle animations
		bSwitcher = true;

		// Stop movement/gravity etc.
		GetComponent<Rigidbody>().isKinematic = true;

		transform.GetComponent<Collider>().enabled = false;

		// Play audio
		transform.GetComponent<AudioSource>().Play();

		// Sapper neutralized through the animator
		StartCoroutine("AnimationSwitcher");
	}

	public override void Reset()
	{
		// Reset the position
		transform.position = vOrigin;

		// Enable gravity
		GetComponent<Rigidbody>().useGravity = true;

		GetComponent<Rigidbody>().isKinematic = false;

		bActive = true;

		transform.GetComponent<Collider>().enabled = true;

		bSwitcher = true;
		bToggle = true;
		// Move is not restarted here; it resumes on the next landing on a Solid, since the body is
		// now non-kinematic.
		StartCoroutine("AnimationSwitcher");

		transform.position = vOrigin;
		damageTrigger.enabled = true;
	}

	public override void Flip()
	{
		if (bFlip)
		{
			bFlip = false;
		}

		else
		{
			bFlip = true;
		}

		// Actually just flip it since the object itself also has direction
		rig.localScale = new Vector3(-rig.localScale.x, rig.localScale.y, rig.localScale.z);
	}

	// Determines which animation to play depending on the bool
	public virtual void AnimationHandler()
	{
		nextState = anim.GetNextAnimatorStateInfo(0);

		if (bToggle)
		{
			if (nextState.IsName("Walk"))
			{
				anim.SetBool("Walk", false);
				bSwitcher = false;
			}

			else
			{
				anim.SetBool("Walk", true);
			}
		}

		else
		{
			// Animator state names here have no "Base." prefix, unlike in PrissyBell.
			if (nextState.IsName("Neutral"))
			{
				anim.SetBool("Neutral", false);
				bSwitcher = false;
			}

			else
			{
				anim.SetBool("Neutral", true);
			}
		}
	}
}
