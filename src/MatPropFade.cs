/*
 * Fades a named float property on this object's material toward zero when the player enters or
 * Fade is called; Reset restores it to 2.
 */
using UnityEngine;
using System.Collections;

public class MatPropFade : MonoBehaviour 
{
	public string matProperty;

	IEnumerator FadeOut()
	{
		while(transform.GetComponent<Renderer>().material.GetFloat(matProperty) != 0)
		{
			// Scales by 0.9 per physics step; from 2 it drops below 0.05 after about 36 steps,
			// then snaps to 0 so the loop can end.
			transform.GetComponent<Renderer>().material.SetFloat(matProperty, transform.GetComponent<Renderer>().material.GetFloat(matProperty) * 0.9f);
			
			if(transform.GetComponent<Renderer>().material.GetFloat(matProperty) < 0.05f)
			{
				transform.GetComponent<Renderer>().material.SetFloat(matProperty, 0f);
			}
			
			yield return new WaitForFixedUpdate();
		}
	}
	
	void OnTriggerEnter(Collider collider)
	{
		if(collider.CompareTag("Player"))
		{
			StartCoroutine("FadeOut");
		}
	}

	public void Reset()
	{
		StopCoroutine("FadeOut");
		transform.GetComponent<Renderer>().material.SetFloat(matProperty, 2.0f);
	}

	public void Fade()
	{
		StartCoroutine("FadeOut");
	}
}
