/*
 * Gives each listed renderer its own "_Color" through one reused MaterialPropertyBlock. The
 * objects share their material yet differ in color, with no per-object material copies.
 */
using UnityEngine;

[System.Serializable]
public class SimpleGPUInstancingComponent
{
	public Renderer ObjectRenderer;
	public Color ObjectColor;
}

public class SimpleGPUInstancingExample : MonoBehaviour {

	public SimpleGPUInstancingComponent[] Objects; 
	
	// Use this for initialization
	void Start () 
	{

		MaterialPropertyBlock mPB = new MaterialPropertyBlock();
		if (Objects != null && Objects.Length > 0)
		{
			for (int i = 0; i < Objects.Length; ++i)
			{
				mPB.SetColor("_Color", Objects[i].ObjectColor);
				Objects[i].ObjectRenderer.SetPropertyBlock(mPB);
			}
		}

	}
	
}
