/*
 * Counts entries by objects with the chosen tag and destroys them once the count passes four.
 * Starting from 0, the fifth and every later entry is destroyed.
 */
using UnityEngine;

public class DestroyVolume : Enemy
{
	public string sTag;
	public int countOffset;

	void OnTriggerEnter(Collider collider)
	{
		if(collider.CompareTag(sTag))
		{
			countOffset++;
			if(countOffset > 4)
			{
				Destroy(collider.gameObject);
			}
		}
	}

	public override void Reset ()
	{
		countOffset = 0;
	}
}
