/*
 * Spawns one randomly chosen prefab from the list at the marker, rotated -90 on x, at double
 * scale, under this object. The integer Random.Range excludes the list length, so every index is
 * valid.
 */
using UnityEngine;

public class DistresGuluckSwitcher : MonoBehaviour
{
	public GameObject[] gulucks;
	public Transform guluckPos;

	void Start()
	{
		GameObject guluck = Instantiate(gulucks[Random.Range(0, gulucks.Length)], guluckPos.position, Quaternion.Euler(new Vector3(-90, 0, 0)));
		guluck.transform.localScale = new Vector3(2, 2, 2);
		guluck.transform.parent = transform;
	}
}
