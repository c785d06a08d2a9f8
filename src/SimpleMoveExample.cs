/*
 * Moves the object at random inside a box around its start position. Each frame it slerps toward a
 * target, and once within 0.1 units it picks a new one.
 */
using UnityEngine;

public class SimpleMoveExample : MonoBehaviour {

    public Vector3 BoundingVolume = new Vector3(3, 1, 3);

	public float Speed = 10f;
	private Vector3 m_previous;
	private Vector3 m_target;
	private Vector3 m_originalPosition;
			
	// Use this for initialization
	void Start () 
	{
		m_originalPosition = transform.position;
		m_previous = transform.position;
		m_target = transform.position;
	}
	
	// Update is called once per frame
	void Update () 
	{
		transform.position = Vector3.Slerp(m_previous, m_target, Time.deltaTime * Speed);
		m_previous = transform.position;
		if (Vector3.Distance(m_target, transform.position) < 0.1f)
		{
			// The new target lies 0.7 to 4 units away in a random direction. Each axis is then
			// clamped to the start position plus or minus BoundingVolume, which by default is ±3
			// on x and z and ±1 on y.
			m_target = transform.position + Random.onUnitSphere * Random.Range(0.7f, 4.0f);
			m_target.Set( Mathf.Clamp(m_target.x, m_originalPosition.x - BoundingVolume.x, m_originalPosition.x + BoundingVolume.x),
				         Mathf.Clamp(m_target.y, m_originalPosition.y - BoundingVolume.y, m_originalPosition.y + BoundingVolume.y),
				         Mathf.Clamp(m_target.z, m_originalPosition.z - BoundingVolume.z, m_originalPosition.z + BoundingVolume.z));
		}
	}
}
