using UnityEngine;
using System.Collections;

/// <summary>
/// Attunement lights sent out from an elder to the spots of the magic circle; once every light has
/// arrived the sign is shown.
/// </summary>
public class LightActivator : MonoBehaviour {

	public GameObject sign;	//shown when every light has arrived; a level may hand in its own
	public Light[] orbs;	//one light per target

	Transform[] targets;

	void Start()
	{
		StartCoroutine("Spread");
	}

	IEnumerator Spread()
	{
		bool bMoving = true;
		while (bMoving)
		{
			bMoving = false;
			for (int i = 0; i < targets.Length && i < orbs.Length; i++)
			{
				Transform orb = orbs[i].transform;
				// Lerps at rate 2 until within 0.05 units, then snaps.
				if (Vector3.Distance(orb.position, targets[i].position) > 0.05f)
				{
					orb.position = Vector3.Lerp(orb.position, targets[i].position, Time.deltaTime * 2);
					bMoving = true;
				}
				else
				{
					orb.position = targets[i].position;
				}
			}
			yield return new WaitForEndOfFrame();
		}

		if (sign != null)
		{
			sign.SetActive(true);
		}
	}

	public void AssignTargets(Transform[] newTargets)
	{
		targets = newTargets;
	}

	public void SetColor(Color color)
	{
		foreach (Light orb in orbs)
		{
			orb.color = color;
		}
	}
}
