/*
 * Any collider entering this trigger passes "TheTop" to GameMaster's SteamEvent.
 */
using UnityEngine;

public class GlitchTop : MonoBehaviour {

	void OnTriggerEnter (Collider other){
		GameMaster.gMaster.SteamEvent("TheTop");
	}
}
