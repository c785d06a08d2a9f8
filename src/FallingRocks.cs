/*
 * An Enemy rock that shakes on first contact with the player, then switches to physics and falls,
 * and later fades back in at its start position. React drives the animator and physics.
 * InGameReset waits fVariable seconds before FadeIn, and Reset restores everything at once after
 * stopping every running coroutine. bActivate blocks any new trigger from the first contact until
 * FadeIn begins.
 */
using UnityEngine;
using System.Collections;

public class FallingRocks : Enemy {
	/// <summary>
	/// Indexed in step with meshes: each mesh gets back the material at the same index.
	/// </summary>
	public Material[] origMats;
	public MeshRenderer[] meshes;
	public Material fadeInMat;
	public Animator anim;
	AnimatorStateInfo nextState;
	public float fTimeToFall;
	public ParticleSystem pSystem;
	private bool bAnimate;
	
	Vector3 originPOS;
	private bool bActivate;
	public AudioClip[] sfx;
	AudioSource aSource;
	private Rigidbody localRig;
	void OnCollisionEnter (Collision collision) {
		if(collision.transform.CompareTag ("Player") && !bActivate) {
			pSystem.Play();
			aSource.PlayOneShot(sfx[0], GameMaster.gMaster.sfxVol * aSource.volume);
			bActivate = true;

			StartCoroutine ("React");
		}
	}

	void Awake () {
		aSource = GetComponent<AudioSource>();
		bActivate = false;
		originPOS = transform.position;
		localRig = transform.GetComponent <Rigidbody>();
	}

	public override void Reset () {
		StopAllCoroutines ();
		for (int i = 0; i < meshes.Length; i++) {
			meshes[i].material = origMats[i];
		}
		localRig.useGravity = false;
		localRig.isKinematic = true;
		// The kinematic body is moved back to the position Awake recorded.
		localRig.MovePosition (originPOS);

		anim.SetBool("Still", false);

		bActivate = false;

		StartCoroutine ("UpdateMeshes");
	}

	IEnumerator UpdateMeshes () {
		yield return new WaitForEndOfFrame ();
		// Nudges the first mesh 0.01 along x for one frame and returns it, spread over three
		// frames.
		meshes[0].transform.localPosition = Vector3.zero;
		yield return new WaitForEndOfFrame ();
		meshes[0].transform.localPosition = new Vector3 (0.01f, 0, 0);
		yield return new WaitForEndOfFrame ();
		meshes[0].transform.localPosition = Vector3.zero;
	}

	IEnumerator React () {
		if(bAnimate) {
			nextState = anim.GetNextAnimatorStateInfo (0);
			if(nextState.IsName ("Shake")) {
				anim.SetBool("Shake", false);
				bAnimate = false;
			}
		}
		if(!anim.GetBool("Shake")) {
			anim.SetBool("Shake", true);
		}
		yield return new WaitForEndOfFrame();
		anim.SetBool("Shake", false);
		yield return new WaitForSeconds (fTimeToFall);
		anim.SetBool("Still",true);
		yield return new WaitForEndOfFrame();
		anim.SetBool("Still",false);

		// With kinematic off and gravity on, the physics engine takes over and the rock falls.
		localRig.isKinematic = false;
		localRig.useGravity = true; 

		anim.SetBool("Still",true);

		StartCoroutine ("InGameReset");
	}

	IEnumerator FadeIn () {
		bActivate = false;
		for (int i = 0; i < meshes.Length; i++) {
			// Every mesh shares the one fadeInMat, so its _Cutoff drives them all together. It
			// falls by 2 per second, from 1 to 0 in about half a second.
			meshes[i].material = fadeInMat;
		}
		fadeInMat.SetFloat ("_Cutoff", 1);
		localRig.useGravity = false;
		localRig.isKinematic = true;
		transform.position = originPOS;
		aSource.PlayOneShot(sfx[1], GameMaster.gMaster.sfxVol * aSource.volume);
		while(fadeInMat.GetFloat ("_Cutoff") > 0) {
			fadeInMat.SetFloat ("_Cutoff", fadeInMat.GetFloat ("_Cutoff") - (Time.deltaTime * 2));
			yield return new WaitForEndOfFrame();
		}
		for (int i = 0; i < meshes.Length; i++) {
			meshes[i].material = origMats[i];
		}
	}

	IEnumerator InGameReset () {
		yield return new WaitForSeconds (fVariable);
		StartCoroutine("FadeIn");
	}
}
