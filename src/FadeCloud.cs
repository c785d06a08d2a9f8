/*
 * An Enemy whose material opacity drains when the player enters its trigger, restored to full by
 * Reset.
 */
using UnityEngine;
using System.Collections;

public class FadeCloud : Enemy {

	public MeshRenderer mesh;
	Material mat;

	void Awake () {
		mat = mesh.material;
	}

	void OnTriggerEnter (Collider other) {
		if(other.CompareTag("Player")) {
			StartCoroutine ("Fading");
		}
	}

	IEnumerator Fading () {
		// Opacity drops by 2 per second, so from 1 it reaches zero in about half a second.
		while (mat.GetFloat ("_Opacity") > 0) {
			mat.SetFloat ("_Opacity", mat.GetFloat ("_Opacity") - (Time.deltaTime * 2));
			yield return new WaitForEndOfFrame();
		}
	}

	public override void Reset () {
		mat.SetFloat ("_Opacity", 1);
	}
}
