using UnityEngine;

//Used to check if a player is in the air or not... if so, it doesn't let him squish

public class BasicJumpTrigger : MonoBehaviour {

	public CharMotion cMotion;
	public Transform squish;
	private bool bActive = false;

	void OnTriggerEnter(Collider collider)
	{
		// Any Solid contact in the normal state allows a jump, even before Activate.
		if(collider.CompareTag("Solid") && CharAttrib.cAttrib.GetBNormal()){
			cMotion.bLegalJump = true;
		}
	}
	
	void OnTriggerStay(Collider collider)
	{
		if(collider.CompareTag("Solid") && CharAttrib.cAttrib.GetBNormal() && bActive)
		{
			cMotion.bLegalJump = true;
		}
	}

	/// <summary>
	/// Leaving any collider, Solid or not, cancels the jump permission.
	/// </summary>
	void OnTriggerExit(Collider collider)
	{
		cMotion.bLegalJump = false;

	}
	
	public void Activate()
	{
		bActive = true;
		GetComponent<Collider>().enabled = true;
	}
	
	public void Deactivate()
	{
		bActive = false;
		GetComponent<Collider>().enabled = false;
	}
}
