using UnityEngine;
using System.Collections;

public class LifeTime : MonoBehaviour {

	public float lifeSpan;

	// Use this for initialization
	void Start () {
		StartCoroutine("SelfDestruct");
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	IEnumerator SelfDestruct(){
		// Uses scaled time, so a timeScale of 0 delays the destruction.
		yield return new WaitForSeconds(lifeSpan);
		Destroy(this.gameObject);
	}
}
