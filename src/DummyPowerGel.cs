using UnityEngine;
using System.Collections;

/// <summary>
/// Dummy gel spawned by a PowerGelStealer: it flies to the given target and is gone.
/// </summary>
public class DummyPowerGel : MonoBehaviour {

	Transform target;

	public void SetPlayer(Transform player)
	{
		target = player;
		StartCoroutine("Move");
	}

	IEnumerator Move()
	{
		// Lerps at rate 10 until within 0.5 units.
		while (Vector3.Distance(transform.position, target.position) > 0.5f)
		{
			transform.position = Vector3.Lerp(transform.position, target.position, Time.deltaTime * 10);
			yield return new WaitForEndOfFrame();
		}
		Destroy(gameObject);
	}
}
