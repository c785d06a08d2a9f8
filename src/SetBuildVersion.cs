/*
 * Declares Start and Update with empty bodies, so it does no work.
 */
using UnityEngine;

public class SetBuildVersion : MonoBehaviour {
	
	void Start () {
	
	}
	
	void Update () {
	
	}
}
