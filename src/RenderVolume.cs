/*
 * Sets the scene ambient light to cAltColor while the Player is inside this trigger, and restores
 * the color captured at Start on exit.
 */
using UnityEngine;

public class RenderVolume : MonoBehaviour 
{

	public Color cAltColor;
	Color origColor;

	void Start () 
	{
		origColor = RenderSettings.ambientLight;
	}

	void OnTriggerEnter (Collider collider)
	{
		if (collider.CompareTag ("Player")) 
		{
			RenderSettings.ambientLight = cAltColor;
		}	
	}	

	/// <summary>
	/// Reapplying on every step keeps cAltColor in place even if something else changes the ambient
	/// light while the player is still inside.
	/// </summary>
	void OnTriggerStay (Collider collider)
	{
		if (collider.CompareTag ("Player")) 
		{
			RenderSettings.ambientLight = cAltColor;
		}	
	}	

	void OnTriggerExit (Collider collider)
	{
		if (collider.CompareTag ("Player")) 
		{
			RenderSettings.ambientLight = origColor;
		}	
	}
}
