/*
 * Flips a material's texture horizontally to match the trigger. Each frame, while bLeftTrigger is
 * set, it makes the X scale negative and uses altColor; otherwise it makes the scale positive and
 * uses cacheColor. It only acts when the sign is wrong.
 */
using UnityEngine;
using System.Collections;

public class MagTextureScroller : MonoBehaviour 
{
	public Material mat;
	public float scrollSpeed;
	public bool bOn;
	public bool bCrystalRays;

	private bool bActive = false;

	public Color cacheColor;
	public Color altColor;

	void Start()
	{
		// With bCrystalRays set the loop exits at once and stays idle until Play.
		if(!bCrystalRays)
		{
			bActive = true;
		}

		if(bOn)
		{
			mat.SetFloat("_ColorIntensity", 1);
		}

		StartCoroutine("ScrollTexture");
	}


	IEnumerator ScrollTexture()
	{
		while(bActive)
		{
			if(!GameMaster.gMaster.bLeftTrigger)
			{
				if(mat.GetTextureScale("_MainTex").x < 0)
				{
					mat.SetColor("_Color", cacheColor);
					mat.SetTextureScale("_MainTex", new Vector2(mat.GetTextureScale("_MainTex").x * -1, mat.GetTextureScale("_MainTex").y));
				}
			}
			if(GameMaster.gMaster.bLeftTrigger)
			{
				if(mat.GetTextureScale("_MainTex").x > 0)
				{
					mat.SetColor("_Color", altColor);
					mat.SetTextureScale("_MainTex", new Vector2(mat.GetTextureScale("_MainTex").x * -1, mat.GetTextureScale("_MainTex").y));
				}
			}

			yield return new WaitForEndOfFrame();
		}
	}

	public void Pause()
	{
		// The loop ends at its next check; Play restarts it.
		bActive = false;
	}

	void Play()
	{
		bActive = true;
		StartCoroutine("ScrollTexture");
	}
}
