/*
 * Start and Update are declared with empty bodies, so nothing runs.
 */
using UnityEngine;

public class NPCInterface : MonoBehaviour {

	
	void Start () {
	
	}
	
	void Update () {
	
	}
}
