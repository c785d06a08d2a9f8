/*
 * Spins a set of transforms when the player passes through the trigger, at a speed taken from the
 * player's velocity, then winds the spin down.
 */
using UnityEngine;
using System.Collections;

public class FlowerScript : MonoBehaviour {
	public bool bRotDelay;
	public float delay;
	public Vector3 rotation;
	public bool bActive;
	public Transform[] localTrans;
	float speed;

	void Awake () {
		bActive = true;
	}

	void OnTriggerEnter (Collider other) {
		if (other.CompareTag("Player")) {
			// Speed is 20 times the player's speed. At 5 units per second it is 100, and
			// SlowToStop, starting two seconds later, takes about one second to bring it to zero.
			speed = GameMaster.gMaster.GetCharRBody().velocity.magnitude * 20;
			// Stopping all coroutines cancels any earlier slowdown, so a new pass restarts the
			// full spin.
			StopAllCoroutines();
			bActive = true;
			StartCoroutine("Rotate");
			StartCoroutine ("DelayForStopping");
		}
	}

	IEnumerator DelayStart () {
		yield return new WaitForSeconds(delay);
		StartCoroutine("Rotate");
	}

	IEnumerator Rotate () {
		while(bActive) {
			for (int i = 0; i < localTrans.Length; i++) {
				localTrans[i].Rotate (speed * rotation * Time.smoothDeltaTime);
			}
			yield return new WaitForEndOfFrame();
		}
	}

	public void Stop () {
		bActive = false;
	}

	public void Resume () {
		bActive = true;
		StopCoroutine ("Rotate");
		StartCoroutine("Rotate");
	}

	public void SlowDown () {
		StartCoroutine ("SlowToStop");
	}

	IEnumerator SlowToStop () {
		while (speed > 0) {
			speed -= Time.deltaTime * 100;
			yield return new WaitForEndOfFrame();
		}
		bActive = false;
	}

	IEnumerator DelayForStopping () {
		yield return new WaitForSeconds(2);
		StartCoroutine ("SlowToStop");
	}
}
