/*
 * Neutralizes the linked Ackird when the player touches it, but only in mega mode.
 */
using UnityEngine;

public class AckirdNeutralizer : Enemy
{
	public Ackird mainBody;

	void OnTriggerEnter(Collider collider)
	{
		if(collider.CompareTag("Player"))
		{
			if(CharAttrib.cAttrib.GetMegaMode())
			{
				mainBody.Neutral();
			}
		}
	}
}
