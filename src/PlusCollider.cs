using UnityEngine;

public class PlusCollider : MonoBehaviour {

	//this is only needed to fix a bug in unity physics regarding adjacent planes and sphere colliders
	
	BoxCollider boxCollider;		//stationary plane
	

	void Start () {
		boxCollider = GetComponent<BoxCollider>();
	}


	void FixedUpdate () {
		// Each physics step the box x size flips between 1 and 0.9.
		if(boxCollider.size.x == 1f)												//constantly alternate the x dimension slightly
			boxCollider.size = new Vector3(0.9f, 1f, 1f);
		else
			boxCollider.size = new Vector3(1f, 1f, 1f);
	}
}
