/*
 * Detach unparents the crystal and plays its animation. Purify shows the particle effect, then
 * after a quarter second puts the new material on every listed mesh.
 */
using UnityEngine;
using System.Collections;

public class DropCrystal : MonoBehaviour
{
		public Transform crystal;
		public Animation anim;
		public Material newMaterial;
		public MeshRenderer[] meshes;
		public Transform particleEffect;

		public void Detach ()
		{
				crystal.parent = null;
				anim.Play ();	
		}

		public void Purify ()
		{
				StartCoroutine ("PurifySeq");
		}

		IEnumerator PurifySeq ()
		{
				particleEffect.gameObject.SetActive (true);
				yield return new WaitForSeconds (0.25f);
				foreach (var mesh in meshes) {
						mesh.material = newMaterial;
				}
		}
}
