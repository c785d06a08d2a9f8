using UnityEngine;
using System.Collections;

public class MovingClouds : Enemy {
	public Transform[] cloud;	//cloud/rain drops
	public float speed;			//speed at which they move

	int[] directions;			//movement directions
	Vector3[] origPos;			//original positions of clouds

	void Awake(){
		origPos = new Vector3[cloud.Length];
		for(int i = 0; i < cloud.Length; i++){	//set the original positions
			origPos[i] = cloud[i].position;
		}
		directions = new int[cloud.Length];		//establish the movement directions
		for(int i = 0; i < directions.Length; i++){
			// Integer Random.Range excludes the maximum, so each cloud gets a direction from -5 to
			// -2.
			directions[i] = Random.Range(-5, -1);	//they all only move in the -x direction
		}
		StartCoroutine("Move");					//begin the movement of all clouds
	}

	IEnumerator Move(){				//move all clouds
		while(true){
			yield return new WaitForFixedUpdate();	//wait for a physics update
			for(int i = 0; i < cloud.Length; i++){
				// Example: speed 2, direction -3 and deltaTime 0.02 move a cloud 0.12 left per
				// step.
				cloud[i].position += new Vector3(speed * directions[i] * Time.deltaTime, 0, 0);
			}
		}
	}

	/// <summary>
	/// Only positions are restored; each cloud keeps its random direction.
	/// </summary>
	public override void Reset (){			//handle user reset
		for(int i = 0; i < cloud.Length; i++){
			cloud[i].position = origPos[i];	//reset all clouds to original positions
		}
	}
}
