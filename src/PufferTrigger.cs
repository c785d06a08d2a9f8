using UnityEngine;

public class PufferTrigger : MonoBehaviour {

	public Puffer puff;				//puffer parent

	void OnTriggerEnter(Collider collider){

		if(collider.CompareTag("Player")){		//when any part of the player enters the triggervolume
			// Form 4 with the alt controller on attacks on entry as well as while staying.
			if(CharAttrib.cAttrib.GetForm() == (int)CharState.ALTFORM.BALLOON && CharAttrib.cAttrib.AltControllerIsOn()){		//if the character is turned into a puffer or condition method is ready
				puff.Attack();					//call the attack method
			}
		}
	}


	void OnTriggerStay(Collider collider){

		if(collider.CompareTag("Player")){			//when any part of the player is within the triggervolume
			if(CharAttrib.cAttrib.GetForm() == (int)CharState.ALTFORM.BALLOON && CharAttrib.cAttrib.AltControllerIsOn()){	//if the character is turned into a puffer or condition method is ready
				puff.Attack();											//call the attack method
			}
			else		if(collider.CompareTag("Player")){
				puff.Neutral();											//set back to neutral state
			}
		}
	}


	void OnTriggerExit(Collider collider){
		if(collider.CompareTag("Player")){										//when any part of the player has exited the triggervolume
			puff.Neutral();														//set back to neutral state
		}
	}

}
