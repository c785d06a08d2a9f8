/*
 * A falling spiky seed. It grows in place with gravity off, then drops and rolls, spinning
 * according to its speed. Contact with a Solid surface or with the player breaks it, swapping the
 * seed for dust and fragments and destroying the object two seconds later.
 */
using UnityEngine;
using System.Collections;

public class SpikeyFruit : Enemy {

	public Collider trigger;
	public GameObject dust;
	public AudioClip[] sfx;
	public GameObject seedParts;
	public SphereCollider parentCollider;
	public float rotationRate;
	public float growSpeed;
	public Transform seed;
	public AudioSource aSource;


	Rigidbody rBody;
	/// <summary>
	/// Set only after growth finishes, so a seed that is still growing does not hurt the player.
	/// </summary>
	bool bActive;
	Transform localTrans;
	Vector3 vRotation;

    private void Awake()
	{
		localTrans = transform;
		rBody = transform.GetComponent<Rigidbody>();
		vRotation = localTrans.rotation.eulerAngles;
	}

	public override void Start()
	{
		base.Start();
		rBody.useGravity = false;
		StartCoroutine("Grower");
	}

    void OnCollisionEnter(Collision collision)
    {
		if (collision.transform.CompareTag("Solid"))
		{
			BreakSeed();
		}
		else if(collision.transform.CompareTag("Untagged"))
        {
			aSource.PlayOneShot(sfx[1]);
        }
	}

	void OnTriggerEnter(Collider other)
	{
		if (other.CompareTag("Player") && bActive)
		{
			// Mega mode skips the damage, but the seed breaks either way.
			if (!CharAttrib.cAttrib.GetMegaMode())
			{
				CharAttrib.cAttrib.UpdateHealth(-1);
			}
			BreakSeed();
		}
	}

	IEnumerator Grower()
	{
		// Scale grows by growSpeed per second on every axis and is clamped to exactly 1. From
		// scale 0 with growSpeed 0.5, that takes about 2 seconds.
		while (seed.localScale.x < 1)
		{
			seed.localScale += new Vector3(1, 1, 1) * Time.deltaTime * growSpeed;
			yield return new WaitForEndOfFrame();
			if (seed.localScale.x >= 1)
			{
				seed.localScale = new Vector3(1, 1, 1);
			}
		}
		rBody.useGravity = true;
		bActive = true;
		StartCoroutine("RotateSeed");
	}

	IEnumerator RotateSeed()
	{
		while (bActive)
		{
			// The z angle turns opposite to the x direction of travel, at rotationRate times speed
			// degrees per second.
			if (rBody.velocity.x > 0)
			{
				vRotation.z -= (Time.deltaTime * rotationRate) * rBody.velocity.magnitude;
			}
			else
			{
				vRotation.z += (Time.deltaTime * rotationRate) * rBody.velocity.magnitude;
			}
			localTrans.eulerAngles = vRotation;
			yield return new WaitForFixedUpdate();
		}
	}

	void BreakSeed()
	{
		base.Neutral();
		trigger.enabled = false;
		dust.SetActive(true);
		aSource.PlayOneShot(sfx[2]);
		seed.gameObject.SetActive(false);
		rBody.isKinematic = true;
		seedParts.SetActive(true);
		StartCoroutine("KillObject");
	}

	IEnumerator KillObject()
    {
		yield return new WaitForSeconds(2);
		Destroy(gameObject);
	}
}
