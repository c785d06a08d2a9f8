/*
 * Drives a wind-streak particle effect that follows the player. Each physics step turns streaks on
 * above a player speed of 25 and off only once grounded, so they persist through slower airborne
 * motion. It then aims the effect against the velocity and sets yaw and roll by the way the player
 * faces.
 */
using UnityEngine;

public class WindStreakHandler : MonoBehaviour
{
	public Transform player;
	public CharMotion cMotion;
	Vector3 defaultPOS;
	ParticleSystem pSystem;
	Transform localTrans;
	ParticleSystem.EmissionModule em;
	Rigidbody playerRig;

	void Awake()
	{
		defaultPOS = transform.localPosition;
		pSystem = transform.GetComponent<ParticleSystem>();
		localTrans = transform;
		em = pSystem.emission;
		playerRig = player.GetComponent<Rigidbody>();
	}

	void FixedUpdate()
	{
		if(playerRig.velocity.magnitude > 25.0f)
		{
			pSystem.Play();
			em.enabled = true;
			pSystem.GetComponent<Renderer>().enabled = true;
		}
		else
		{
			if(cMotion.bIsGrounded)
			{
				em.enabled = false;
				pSystem.GetComponent<Renderer>().enabled = false;
			}
		}

		// FromToRotation turns the effect so that its back points along the velocity. In
		// FixedUpdate, deltaTime is the fixed step; at 0.02 the slerp covers half the gap each
		// step.
		Quaternion targetRot = Quaternion.FromToRotation(-localTrans.forward, playerRig.velocity) * localTrans.rotation;
		localTrans.rotation = Quaternion.Slerp(localTrans.rotation, targetRot, Time.deltaTime * 25.0f);
		
		if(player.localScale.x > 0.0f)
		{
			// Keeps only the slerped pitch and sets yaw to 270 or 90 from the sign of the player's
			// x scale. A zero scale leaves the slerped rotation as it is.
			localTrans.rotation = Quaternion.Euler(localTrans.rotation.eulerAngles.x, 270.0f, 180.0f);
		}
		else if(player.localScale.x < 0.0f)
		{
			localTrans.rotation = Quaternion.Euler(localTrans.rotation.eulerAngles.x, 90.0f, 180.0f);
		}
	}

	void ChangeSize()
	{
		// Forms 2 and below with the alternate controller on get a lower, smaller streak; every
		// other case gets the default position and a taller scale.
		if(CharAttrib.cAttrib.GetForm() <= 2 && CharAttrib.cAttrib.AltControllerIsOn())
		{
			localTrans.localPosition = new Vector3(0, -0.6f, 0);
			localTrans.localScale = new Vector3(0.35f, 0.35f, 1);
		}
		else
		{
			localTrans.localPosition = defaultPOS;
			localTrans.localScale = new Vector3(0.35f, 0.56f, 1);
		}
	}
}
