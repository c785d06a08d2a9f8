using UnityEngine;

/// <summary>
/// Creature lurking in the dark: it shows up when the carried light runs low and takes the player
/// once the light is out. Picking up a light, or a KillAngler volume, sends it away again.
/// </summary>
public class DarkAngler : MonoBehaviour {

	public GameObject body;	//visible angler, hidden until it appears

	LightAttach lSource;	//light the player carries
	bool bAppeared;

	public void Appear()
	{
		bAppeared = true;
		body.SetActive(true);
	}

	/// <summary>
	/// Only an angler that has appeared attacks; it lunges at the light's carrier.
	/// </summary>
	public void Attack()
	{
		if (bAppeared)
		{
			if (lSource != null)
			{
				transform.position = lSource.transform.position;
			}
			CharAttrib.cAttrib.KillInPlace();
		}
	}

	public void Reset()
	{
		bAppeared = false;
		body.SetActive(false);
	}

	/// <summary>
	/// A new light was picked up: the angler hides and follows that light from now on.
	/// </summary>
	public void Reset(LightAttach source)
	{
		lSource = source;
		Reset();
	}
}
