/*
 * Hides the renderer at start, then turns it on or off as Unity reports the object becoming
 * visible or invisible.
 */
using UnityEngine;

public class VisibilityToggle : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
        transform.GetComponent<Renderer>().enabled = false;
	}
	
	void OnBecameVisible() {
        transform.GetComponent<Renderer>().enabled = true;
	}
    void OnBecameInvisible()
    {
        transform.GetComponent<Renderer>().enabled = false;
    }
}
