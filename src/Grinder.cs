using UnityEngine;

/// <summary>
/// Spinning grinder; a GrinderTrigger scales its speed.
/// </summary>
public class Grinder : MonoBehaviour {

	public Vector3 rotation;	//degrees per second at normal speed

	float speed = 1;			//set by SetSpeed

	void Update()
	{
		transform.Rotate(rotation * speed * Time.deltaTime);
	}

	public void SetSpeed(float speedModifier)
	{
		speed = speedModifier;
	}
}
