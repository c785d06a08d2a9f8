using UnityEngine;
using System.Collections;

public class StopOnHide : MonoBehaviour {

	public Enemy goEnemy;

	/// <summary>
	/// Calls Stop one second after the object leaves view, and only if the enemy is still active
	/// then.
	/// </summary>
	void OnBecameInvisible()
	{
		if (goEnemy.gameObject.activeInHierarchy)
		{
			StartCoroutine("DelayDisable");
		}
	}

	//The spawner will check to see if there are lingering objects after player loses lives
	//At that point, there must be some delay, because the current form has turned solid, thus
	//the spawner would find these objects in need of being hidden away. 
	IEnumerator DelayDisable()
    {
		yield return new WaitForSeconds(1);
		if(goEnemy.gameObject.activeInHierarchy)
        {
			goEnemy.Stop();
        }
    }
}
