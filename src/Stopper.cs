/*
 * When the player enters, the main body and the player both stop dead, then vImpact is applied to
 * the player as a force with the default force mode.
 */
using UnityEngine;

public class Stopper : MonoBehaviour {

    public Transform mainBody;
    public Vector3 vImpact;
	
	void OnTriggerEnter(Collider collider)
    {
        if (collider.CompareTag("Player"))
        {
            mainBody.GetComponent<Rigidbody>().velocity = Vector3.zero;
            collider.transform.GetComponent<Rigidbody>().velocity = Vector3.zero;
            collider.transform.GetComponent<Rigidbody>().AddForce(vImpact);
        }
    }     
}
