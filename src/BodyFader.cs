/*
 * Hides and fades back in three regions of a skinned body by driving the shader floats _HeadVis,
 * _FeetVis and _ArmVis on its material.
 */
using UnityEngine;
using System.Collections;

public class BodyFader : MonoBehaviour {

	public SkinnedMeshRenderer body;

	public void NoBody(){

				body.material.SetFloat("_HeadVis", 0.0f);
				body.material.SetFloat("_FeetVis", 0.0f);
				body.material.SetFloat("_ArmVis", 0.0f);
	}	

	/// <summary>
	/// Each frame end adds that frame's delta time until the value reaches 0.63, so from 0 the fade
	/// takes about 0.63 seconds and may stop slightly past 0.63.
	/// </summary>
	IEnumerator FadeInHead()
	{
		while(body.material.GetFloat("_HeadVis")<0.63f)
		{
			body.material.SetFloat("_HeadVis", body.material.GetFloat("_HeadVis")+Time.deltaTime);
			yield return new WaitForEndOfFrame();
		}
	}
	
	IEnumerator FadeInFeet()
	{
		while(body.material.GetFloat("_FeetVis")<0.63f)
		{
			body.material.SetFloat("_FeetVis", body.material.GetFloat("_FeetVis")+Time.deltaTime);
			yield return new WaitForEndOfFrame();
		}
	}
	
	IEnumerator FadeInArm()
	{
		while(body.material.GetFloat("_ArmVis")<0.63f)
		{
			body.material.SetFloat("_ArmVis", body.material.GetFloat("_ArmVis")+Time.deltaTime);
			yield return new WaitForEndOfFrame();
		}
	}
}
