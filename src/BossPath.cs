/*
 * Chains boss waypoints: when a live boss hits an enabled waypoint, it arms the next waypoint,
 * sets the boss's rotation, speed and animation, and schedules the move there from Update. Once
 * the attack counter reaches three, a rest-trigger waypoint instead sends the boss to restLocation
 * at half speed and passes itself to okita.Rest. The waypoint disarms itself after firing.
 */
using UnityEngine;

public class BossPath : MonoBehaviour {

	public OkitaController okita;
	public BossPath target;
	public string animState;
	public float xRotation;
	public float speed;
	public int type; // 0 = both , 1 = dash, 2 = throw
	public float fDelayTime; // throw cast delay
	public bool bRestTrigger;
	public Transform restLocation;
	public string restAnimName;

	bool bEnabled;
	bool bDelayed;
	float fDelayTimeStamp;
	bool bImmediateMoveDelay;

	void OnTriggerEnter(Collider collider)
	{
		if (bEnabled && okita.IsAlive() && collider.CompareTag("Boss") && target != null)
		{
			if (okita.GetAttackCounter() >= 3 && bRestTrigger)
			{
				
				okita.ActivateAnimState(restAnimName);
				okita.RotateTransform(xRotation);
				okita.ChangeSpeed(speed * 0.5f);
				okita.MoveTo(restLocation.position);
				bEnabled = false;
				okita.Rest(transform.position, this);
			}
			else
			{

				okita.AttackCounter();

				target.Activate();
				okita.RotateTransform(xRotation);
				okita.ChangeSpeed(speed);
				
				if (animState != null)
				{
					okita.ActivateAnimState(animState);
				}

				// If this waypoint's type matches the previous origin, or the previous origin was
				// 0, the boss moves after a fixed 0.5 s; otherwise it waits fDelayTime.
				if (okita.GetOriginType() == type || okita.GetOriginType() == 0)
				{
					bImmediateMoveDelay = true;
					fDelayTimeStamp = Time.time;
				}
				else
				{
					bDelayed = true;
					fDelayTimeStamp = Time.time;
				}
				bEnabled = false;
				
				// for new origin
				okita.SetOriginType(type);
			}
		}
	}

	void Update()
	{
		if (bDelayed && Time.time - fDelayTimeStamp > fDelayTime)
		{
			okita.MoveTo(target.transform.position);
			bDelayed = false;
		}

		if (bImmediateMoveDelay && (Time.time - fDelayTimeStamp) > 0.5f)
		{
			okita.MoveTo(target.transform.position);
			bImmediateMoveDelay = false;
		}

	}

	public void Activate()
	{
		bEnabled = true;
	}

	public void Deactivate()
	{
		bEnabled = false;
	}

	public void Reset()
	{
		bEnabled = false;
		bImmediateMoveDelay = false;
		bDelayed = false;
	}

}
