/*
 * Each time the object becomes visible, starts a loop that checks every physics step whether it
 * has fallen below y = -10. When it has, the loop makes its own Rigidbody, or its parent's when
 * bParent is set, kinematic and then stops.
 */
using UnityEngine;
using System.Collections;

public class DisablePhysics : MonoBehaviour
{
	public bool bParent;
	bool bActive = true;

	IEnumerator DelayDisable()
	{
		while(bActive)
		{
			if(transform.position.y < -10.0f)
			{
				bActive = false;
				if(bParent)
				{
					if(transform.parent.GetComponent<Rigidbody>() != null)
					{
						transform.parent.GetComponent<Rigidbody>().isKinematic = true;
					}
				}
				else
				{
					if(GetComponent<Rigidbody>() != null)
					{
						GetComponent<Rigidbody>().isKinematic = true;
					}
				}
			}

			yield return new WaitForFixedUpdate();
		}
		// Re-armed so that the next OnBecameVisible can watch again.
		bActive = true;
	}

	void OnBecameVisible()
	{
		StartCoroutine("DelayDisable");
	}
}
