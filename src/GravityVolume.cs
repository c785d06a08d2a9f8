/*
 * Holds the player against this trigger's down direction. While inside and not jumping after
 * having touched ground, the player's gravity is turned off and a steady acceleration along
 * -transform.up replaces it. Any other case turns gravity back on. Enter and stay run the same
 * steps, so the check repeats every physics step.
 */
using UnityEngine;

public class GravityVolume : MonoBehaviour {

	/// <summary>
	/// Latch that is set when grounded and cleared by a jump or by any pass through the else
	/// branch.
	/// </summary>
	private bool bSnap;

	void Awake(){
		GetComponent<Collider>().isTrigger = true;
	}

	void OnTriggerEnter(Collider collider){

		if(GameMaster.gMaster.JumpStatus())
			bSnap = false;
		else if(GameMaster.gMaster.IsGrounded() && !bSnap)
			bSnap = true;

		if(collider.CompareTag("Player") && !GameMaster.gMaster.JumpStatus() && bSnap){
			collider.GetComponent<Rigidbody>().useGravity = false;
			// 150 is applied as acceleration, so the pull is the same whatever the rigidbody's
			// mass.
			collider.GetComponent<Rigidbody>().AddForce(-transform.up * 150, ForceMode.Acceleration);
		} else {
			collider.GetComponent<Rigidbody>().useGravity = true;
			if(bSnap) 
				bSnap = false;
		}
	}
	
	void OnTriggerStay(Collider collider){
		
		if(GameMaster.gMaster.JumpStatus())
			bSnap = false;
		else if(GameMaster.gMaster.IsGrounded() && !bSnap)
			bSnap = true;
		
		if(collider.CompareTag("Player") && !GameMaster.gMaster.JumpStatus() && bSnap){
			collider.GetComponent<Rigidbody>().useGravity = false;
			collider.GetComponent<Rigidbody>().AddForce(-transform.up * 150, ForceMode.Acceleration);
		} else {
			collider.GetComponent<Rigidbody>().useGravity = true;
			if(bSnap) 
				bSnap = false;
		}
	}
}
