/*
 * Turns on wireframe rendering only while this camera renders.
 */
using UnityEngine;

public class Wireframe : MonoBehaviour {

	void OnPreRender()
	{
		GL.wireframe = true;
	}

	void OnPostRender()
	{
		GL.wireframe = false;
	}

}
