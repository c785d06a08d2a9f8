/*
 * A Player-tagged collider entering this trigger resets the assigned DarkAngler.
 */
using UnityEngine;

public class KillAngler : MonoBehaviour {

	public DarkAngler dAngler;

	void OnTriggerEnter(Collider collider){
		if(collider.CompareTag("Player")){
			dAngler.Reset();
		}
	}
}
