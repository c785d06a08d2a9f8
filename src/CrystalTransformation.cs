using UnityEngine;
using System.Collections;

/// <summary>
/// The crystal on the end-game pad: plays its transformation, then the ending scene loads.
/// </summary>
public class CrystalTransformation : MonoBehaviour {

	public GameObject effect;	//transformation effect
	public float fDelay;		//seconds the transformation plays before the ending loads

	public void Transformation()
	{
		if (effect != null)
		{
			effect.SetActive(true);
		}
		StartCoroutine("EndGame");
	}

	IEnumerator EndGame()
	{
		yield return new WaitForSeconds(fDelay);
		GameMaster.gMaster.LoadEndScene();
	}
}
