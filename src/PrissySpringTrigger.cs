/*
 * Relays player contact to the spring: it neutralizes the spring in mega mode, or in spike form
 * with the alt controller on (&& binds before ||), and springs it otherwise; touching a Solid
 * flips it.
 */
using UnityEngine;

public class PrissySpringTrigger : MonoBehaviour {

	public PrissySpring pSpring;

	void OnTriggerEnter(Collider collider) {
		
		if (collider.CompareTag ("Player")) {

            if (CharAttrib.cAttrib.GetMegaMode() || CharAttrib.cAttrib.GetForm() == (int)CharState.ALTFORM.SPIKE && CharAttrib.cAttrib.AltControllerIsOn())
            {

                pSpring.Neutral();
            } else
            {


                pSpring.Spring();
            }
		}


		if (collider.CompareTag ("Solid")) {
		
			pSpring.Flip();
		}
	}
}
