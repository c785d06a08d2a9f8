using UnityEngine;

public class TestScript : MonoBehaviour
{

private float test = 1.0198166f;

	// Use this for initialization
	void Start ()
	{
		// "0.0" rounds to one decimal, so this logs 1.0.
		print(test.ToString("0.0"));
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}


}
