/*
 * Sets this camera's depth texture mode to Depth, replacing any earlier mode.
 */
using UnityEngine;

public class TurnOnDepthBuffer : MonoBehaviour 
{
	void Start () 
    {
        GetComponent<Camera>().depthTextureMode = DepthTextureMode.Depth;
    }
}
