/*
 * Registers itself with GameMaster.gMaster on Awake; Broadcast sends "Reset" to direct children
 * only when bChildrenOnly is set, or to the whole hierarchy otherwise.
 */
using UnityEngine;

public class Broadcaster : MonoBehaviour {

	public bool bChildrenOnly;
	
	void Awake ()
	{
		GameMaster.gMaster.SetBroadCaster (this);
	}
	
	public void Broadcast () 
	{
		if (bChildrenOnly)
		{
			foreach (Transform t in transform)
			{
				t.SendMessage("Reset",SendMessageOptions.DontRequireReceiver);
			}
		}
		else
			transform.BroadcastMessage ("Reset", SendMessageOptions.DontRequireReceiver);
		
	}
}
