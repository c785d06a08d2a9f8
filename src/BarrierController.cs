/*
 * Each late frame eases the barrier material's alpha toward 1 while CharAttrib reports mega mode,
 * and toward 0 otherwise.
 */
using UnityEngine;

public class BarrierController : MonoBehaviour {

	public Material mBarrier;
	private Color cBarrier;

	// Use this for initialization
	void Start () {
		cBarrier = mBarrier.color;
	}

	void LateUpdate()
	{
		if (CharAttrib.cAttrib.GetMegaMode())
		{
			cBarrier.a = Mathf.Lerp(cBarrier.a, 1, Time.fixedTime * 0.01f);
			mBarrier.color = cBarrier;
		}
		else{
			cBarrier.a = Mathf.Lerp(cBarrier.a, 0, Time.fixedDeltaTime * 15);
			mBarrier.color = cBarrier;
		}
	}
}
