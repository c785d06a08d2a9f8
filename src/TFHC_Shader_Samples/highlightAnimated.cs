using UnityEngine;

namespace TFHC_Shader_Samples
{
	public class highlightAnimated : MonoBehaviour
	{
		private Material mat;

		// Use this for initialization
		void Start ()
		{
			//get a direct link to the material
			mat = GetComponent<Renderer>().material;
		}
		
		// Trigger a highlight effect when the mouse hovers over this object
		void OnMouseEnter ()
		{
			switchhighlighted(true);
		}

		// Disable highlight effect
		void OnMouseExit ()
		{
			switchhighlighted(false);
		}

		//function that sets shader properties to enable or disable the highlight effect

		private void switchhighlighted (bool highlighted)
		{
			// Renderer.material returned this object's own material copy, so the 0/1 _Highlighted
			// flag changes only this object.
			mat.SetFloat("_Highlighted", highlighted ? 1.0f : 0.0f);
		}
	}
}
