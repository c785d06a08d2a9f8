/*
 * Moves the object down onto whatever the ray along its local down axis hits, in edit mode as
 * well, keeping only the hit's y, and then removes this component so the snap happens once.
 */
using UnityEngine;

[ExecuteInEditMode]

public class SnapToGround : MonoBehaviour {
	// Use this for initialization
	void Start () {

        RaycastHit hit;

		if(Physics.Raycast(transform.position, -transform.up, out hit))
        {
            transform.position = new Vector3(transform.position.x, hit.point.y, transform.position.z);

            print("Snapped");

            DestroyImmediate(this);
        }
	}
}
