using UnityEngine;

/*
 * ================================================================================================
 * 
 * -	When an object with physics-on-touch behaviour enters this trigger, it is told to stop
 * 		moving.
 * 
 * ================================================================================================
 */

public class StopFallingSlab : MonoBehaviour {

	void OnTriggerEnter(Collider collider)
	{
        // Only colliders carrying PhysicsOnTouch are affected; anything else entering the trigger
        // is ignored.
        if (collider.GetComponent<PhysicsOnTouch>())
		{
			collider.GetComponent<PhysicsOnTouch>().Stop();
		}
	}
}
