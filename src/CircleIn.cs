using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// Circle screen transition: a black overlay with a round hole that shrinks to close the screen
/// before a level loads (or grows to open it). Holds GameMaster.bFading while it runs.
/// </summary>
public class CircleIn : MonoBehaviour
{
	public Image circle;			// overlay, its scale is the size of the hole
	public float speed = 1f;		// hole size per second, 1 is fully open
	public int defaultLayer, extraLayer;	// layers seen by the default and the extra camera

	private bool bClose;

	// True closes the circle, false opens it
	public void Activate(bool state)
	{
		bClose = state;
		StopCoroutine("Circle");
		StartCoroutine("Circle");
	}

	IEnumerator Circle()
	{
		GameMaster.gMaster.bFading = true;
		float size = 1f;
		if (!bClose)
		{
			size = 0f;
			GameMaster.gMaster.BackScreenDisable();
		}
		SetSize(size);
		circle.enabled = true;

		while ((bClose && size > 0f) || (!bClose && size < 1f))
		{
			yield return new WaitForSecondsRealtime(Time.unscaledDeltaTime);
			if (bClose)
			{
				size = Mathf.Clamp(size - Time.unscaledDeltaTime * speed, 0f, 1f);
			}
			else
			{
				size = Mathf.Clamp(size + Time.unscaledDeltaTime * speed, 0f, 1f);
			}
			SetSize(size);
		}

		// The back screen keeps the screen black once the circle is closed
		if (bClose)
		{
			GameMaster.gMaster.BackScreenEnableBlack();
		}
		circle.enabled = false;
		SetSize(1f);
		GameMaster.gMaster.bFading = false;
	}

	// Stops the transition and hides the overlay
	public void Disable()
	{
		StopCoroutine("Circle");
		circle.enabled = false;
		SetSize(1f);
	}

	public void SetScreenForExtra()
	{
		circle.gameObject.layer = extraLayer;
	}

	public void SetScreenForDefault()
	{
		circle.gameObject.layer = defaultLayer;
	}

	void SetSize(float size)
	{
		circle.transform.localScale = new Vector3(size, size, 1f);
	}
}
