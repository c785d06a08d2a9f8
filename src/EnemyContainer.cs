/*
 * Gathers child enemies at Start, unless bManual keeps the assigned list, and resets each one on
 * Reset.
 */
using UnityEngine;

public class EnemyContainer : MonoBehaviour {

	public Enemy[] enemyList;
	public bool bManual;

	void Start () {
		if (!bManual) {
			enemyList = transform.GetComponentsInChildren <Enemy> ();
		}
	}

	public void Reset () {
		if (enemyList != null) {
			for (int i = 0; i < enemyList.Length; i++) {
				enemyList[i].Reset ();
			}
		}
	}
}
