/*
 * While the player stays in the trigger, pushes its rigidbody with constant acceleration along the
 * direction from this object to target.
 */
using UnityEngine;

public class MoveTowards : MonoBehaviour 
{
	public Transform target;
	public float speed;

	void OnTriggerStay(Collider collider)
	{
		if(collider.CompareTag("Player"))
		{
			collider.GetComponent<Rigidbody>().AddForce(Vector3.Normalize(target.position - transform.position) * speed, ForceMode.Acceleration);
		}
	}

	public void SetTarget(Transform t)
	{
		target = t;
	}
}
