/*
 * Destroys this object selfDestruct seconds after Start; a value of 0 becomes 7 seconds.
 */
using UnityEngine;

public class BossTransformEffect : MonoBehaviour {

    public float selfDestruct;

    // Use this for initialization
	void Start () {
        if (selfDestruct == 0)
        {
            selfDestruct = 7f;              // Default
        }
        Destroy(gameObject, selfDestruct);
    }
}
