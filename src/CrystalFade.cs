/*
 * Darkens the crystal when an object named "CrystalShard" enters its trigger: it shows the impact
 * pulse, slows the rotator and dims the reflect color, then shows the dark pulse a quarter second
 * later.
 */
using UnityEngine;
using System.Collections;

public class CrystalFade : MonoBehaviour
{
		public GameObject impactPulse;
		public GameObject darkPulse;
		public MeshRenderer mesh;
		public Rotator rotScript;

		void OnTriggerEnter (Collider collider)
		{
				if (collider.name == "CrystalShard") {
						StartCoroutine ("Blacken");
						impactPulse.SetActive (true);
				}
		}

		IEnumerator Blacken ()
		{
				rotScript.SlowDown ();
				StartCoroutine ("DarkPulse");
				Color reduction = Color.black;
				// Runs until blue reaches the 0.02 floor. Green and blue fall eight times faster
				// than red, so starting from 1, red ends near 0.88.
				while (mesh.material.GetColor ("_ReflectColor").b > 0.02f) {
						reduction.r = Mathf.Clamp (mesh.material.GetColor ("_ReflectColor").r - Time.deltaTime * 0.25f, 0.02f, 1f);
						reduction.g = Mathf.Clamp (mesh.material.GetColor ("_ReflectColor").g  - Time.deltaTime * 2f, 0.02f, 1f);
						reduction.b = Mathf.Clamp (mesh.material.GetColor ("_ReflectColor").b  - Time.deltaTime * 2f, 0.02f, 1f);
						mesh.material.SetColor ("_ReflectColor", reduction);
						yield return new WaitForEndOfFrame ();
				}
		}

		IEnumerator DarkPulse ()
		{
				yield return new WaitForSeconds (0.25f);
				darkPulse.SetActive (true);
		}
}
