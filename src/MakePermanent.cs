using UnityEngine;

/// <summary>
/// When set, keeps this object alive across scene loads.
/// </summary>
public class MakePermanent : MonoBehaviour 
{
	public bool bPermanent = false;

	// Use this for initialization
	void Awake () 
	{
		if(bPermanent)
			DontDestroyOnLoad(gameObject);
	}
}
