/*
 * Once the player enters, moves parentTrans in a straight line toward endPos at fVariable units
 * per second, stopping within 0.5 units. If bToggle starts false the platform is hidden and its
 * collider becomes a trigger. Trigger marks a checkpoint so the next Reset enables it, and Reset
 * returns it to the start.
 */
using UnityEngine;

public class MoveTo : Enemy 
{
	public GameObject magT;
	public Collider boxC;
	public Vector3 endPos;
	public MeshRenderer[] meshes;

	Vector3 origPos;
	public Transform parentTrans;
	Vector3 direction;

	bool bActive = false;
	bool bCheckpoint = false;

	void Awake()
	{
		origPos = transform.parent.position;
		// Direction is fixed once, from the starting position.
		direction = Vector3.Normalize(endPos - parentTrans.position);

		if(!bToggle)
		{
			for(int a = 0; a< meshes.Length; a++)
			{
				meshes[a].enabled = false;
			}

			magT.SetActive(false);
			boxC.isTrigger = true;
		}
	}

	void OnTriggerEnter(Collider collider)
	{
		if(collider.CompareTag("Player") && bToggle)
		{
			bActive = true;
		}
	}

	void Update()
	{
		//Check if the distance is reached and active
		if(Vector3.Distance(parentTrans.position, endPos) > 0.5f && bActive)
		{
			// The step can overshoot endPos slightly; movement stops once within 0.5 units.
			parentTrans.position += Time.deltaTime * fVariable * direction;
		}
	}

	public override void Reset()
	{
		if(bCheckpoint)
		{
			bToggle = true;
			magT.SetActive(true);
			boxC.isTrigger = false;
			bCheckpoint = false;
		}

		if(bToggle)
		{
			for(int a = 0; a< meshes.Length; a++)
			{
				meshes[a].enabled = true;
			}
		}

		parentTrans.position = origPos;
		bActive = false;
	}

	public void Trigger()
	{
		bCheckpoint = true;
	}
}
