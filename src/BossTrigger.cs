/*
 * Calls Attack on the linked enemy each time the player enters this trigger.
 */
using UnityEngine;

public class BossTrigger : Enemy
{
	public Enemy trigger;

	void OnTriggerEnter(Collider collider)
	{
		if(collider.CompareTag("Player"))
		{
			trigger.Attack();
		}
	}
}
