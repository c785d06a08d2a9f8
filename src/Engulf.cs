/*
 * On any trigger entry, mutes its audio and drifts toward the entering collider. At the same time
 * it lowers the particle emission rate by one every tenth of a second until none is emitted.
 */
using UnityEngine;
using System.Collections;

public class Engulf : MonoBehaviour
{
		public ParticleSystem pSystem;

		private Transform localTrans;
		private Transform crystal;
		private AudioSource aSource;
		private ParticleSystem.EmissionModule em;

		// Use this for initialization
		void Start ()
		{
				em = pSystem.emission;
				aSource = GetComponent<AudioSource> ();
				localTrans = transform;
		}

		void OnTriggerEnter (Collider collider)
		{
				aSource.volume = 0;
				crystal = collider.transform;
				StartCoroutine ("Merge");
				StartCoroutine ("Die");
		}

		IEnumerator Merge ()
		{
				while (Vector3.Distance(localTrans.position, crystal.position) > 0.1f) {
						// Each frame covers a small frame-scaled share of the remaining gap, about
						// 0.17% at 60 fps. The approach slows as it nears and stops within 0.1
						// units.
						localTrans.position = Vector3.Lerp (localTrans.position, crystal.position, Time.deltaTime * 0.1f);
						yield return new WaitForEndOfFrame ();
				}
		}

		IEnumerator Die ()
		{
				while (em.rateOverTime.constant > 0) {
						em.rateOverTime = em.rateOverTime.constant -1;
						yield return new WaitForSeconds (0.1f);
				}
		}
		
}
