/*
 * When no camera renders this object any longer, it sends "Invisible" up the parent chain.
 */
using UnityEngine;

public class InvisibilityTrigger : MonoBehaviour {

	void OnBecameInvisible() {
		transform.SendMessageUpwards("Invisible", SendMessageOptions.DontRequireReceiver);
	}
}
