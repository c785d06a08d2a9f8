using UnityEngine;

//
// Purpose: To enable depth in forward rendering path
//

[RequireComponent (typeof (Camera))]
public class EnableCameraDepthInForward : MonoBehaviour
{
	// Use this for initialization
	void Start () 
	{
		Set ();
	}
		
	/// <summary>
	/// Only a camera with no depth mode is changed, so a mode set elsewhere, such as DepthNormals,
	/// is kept.
	/// </summary>
	void Set()
	{
		// In order to grab the depth buffer it is vital to at least set the depth texture mode to Depth. 
		// Effects and their intended functions will force the necessiary depth modes on cameras they need, 
		// however it is good practice to set this here aswell.

        


        if (GetComponent<Camera>().depthTextureMode == DepthTextureMode.None)
            GetComponent<Camera>().depthTextureMode = DepthTextureMode.Depth;
	}
}
