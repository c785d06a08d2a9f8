/*
 * Enables the boss only while this object is visible to a camera.
 */
using UnityEngine;

public class ElderActivator : MonoBehaviour {

	public Mzeendia boss;

	void OnBecameVisible () {
		boss.Enable();
	}

	void OnBecameInvisible () {
		boss.Disable();
	}

}
