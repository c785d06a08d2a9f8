using UnityEngine;

public class FollowCam : MonoBehaviour {
	Transform camTrans;
	// Use this for initialization
	void Start () {
		// When no MainCamera exists camTrans stays null and Update will throw every frame.
		if (GameObject.FindGameObjectWithTag("MainCamera")) {
			camTrans = GameObject.FindGameObjectWithTag("MainCamera").transform;
		} else {
			print ("camera not found");
		}

	}
	// Update is called once per frame
	void Update () {
		// Follows the camera on x only, keeping this object's own height and depth.
		transform.position = new Vector3(camTrans.position.x, transform.position.y, transform.position.z);
	}
}
