using UnityEngine;

public class AuraAdjust : MonoBehaviour {      // Used in Torn prefab
    public BoxCollider col;             // Box collider of torn trigger

	// Use this for initialization
	void Start () {
        // Fits the aura to the trigger box: width is box x / 2.3 and height is box z / 3.3. For
        // example, a box 4.6 by 6.6 gives 2 by 2.
        transform.localScale = new Vector3(col.size.x / 2.3f, col.size.z / 3.3f, 1); // Local
    }
	
}
