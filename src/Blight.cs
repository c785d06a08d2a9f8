/*
 * A single blight that circles its target around its own up axis at a random speed while always
 * facing the main camera. BlightMaster points it at the player with UpdateTarget and ends it with
 * DestroySelf. DestroySelf shows the particle, plays the sound after 0.1 s and destroys the object
 * 0.25 s later.
 */
using UnityEngine;
using System.Collections;

public class Blight : Enemy
{
	public AudioClip sfx;
	public Transform particle;
	Transform target;
	float speed;
	AudioSource aSource;

	IEnumerator TimeDeath()
	{
		particle.gameObject.SetActive(true);
		yield return new WaitForSeconds(0.1f);
		aSource.PlayOneShot(sfx, aSource.volume * GameMaster.gMaster.sfxVol);
		yield return new WaitForSeconds(0.25f);
		Destroy(gameObject);
	}

	public override void Start()
	{
		particle.gameObject.SetActive(false);
		aSource = GetComponent<AudioSource>();
		target = transform.parent.transform;
		speed = Random.Range(200, 300);
		// The integer Random.Range excludes its maximum, so this returns -1 or 0. Turning 0 into 1
		// gives each spin direction even odds, for a speed of ±200 to ±299 degrees per second.
		int direction = Random.Range(-1, 1);
		if(direction == 0)
		{
			direction = 1;
		}
		speed *= direction;
		// Starts one unit to the side of the parent, at a random height between -0.5 and 1.5.
		transform.position = transform.parent.position + new Vector3(1, Random.Range(-0.5f, 1.5f), 0);
	}

	void Update()
	{
		Orbit();
	}

	public virtual void Orbit()
	{
		if(Camera.main != null)
		{
			transform.RotateAround(target.position, transform.up, speed * Time.deltaTime);
			transform.LookAt(Camera.main.transform.position);
		}
	}

	public void UpdateTarget(Transform targ)
	{
		target = targ;
		// Takes a single step of speed/2*deltaTime toward the point 10 units from the new target,
		// along the line from the target through the blight.
		transform.position = Vector3.MoveTowards(transform.position, (transform.position - target.position).normalized * 10 + target.position, speed / 2.0f * Time.deltaTime);
	}

	public void DestroySelf()
	{
		StartCoroutine("TimeDeath");
	}
}
