using UnityEngine;

public class RotateObject : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Spins 15 degrees per second about local up, independent of frame rate.
		transform.Rotate(Vector3.up * Time.deltaTime * 15f);
	}
}
