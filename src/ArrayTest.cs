/*
 * Hands the inspector's path transforms to one CarrierAnt at startup.
 */
using UnityEngine;

public class ArrayTest : MonoBehaviour
{
	public CarrierAnt test;
	public Transform[] paths;

	void Start()
	{
		test.SetPaths(paths);
	}

	void Update()
	{

	}
}
