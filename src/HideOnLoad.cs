using UnityEngine;

public class HideOnLoad : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// The object and its colliders stay; only the drawn mesh is removed.
		Destroy (GetComponent<MeshRenderer> ());
		Destroy (GetComponent<MeshFilter> ());
	}
}
