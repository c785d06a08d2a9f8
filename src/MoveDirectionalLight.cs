using UnityEngine;

public class MoveDirectionalLight : MonoBehaviour {

    public LevelInfo lInfo;

    Vector3 target;
    float speed;

	// Use this for initialization
	void Start () {
        target = transform.position + new Vector3(lInfo.iCameraEndMax * 2, 0, 0);
        // The per-frame step is fixed once from the first frame's deltaTime and is not recomputed
        // in Update.
        speed = ((float)lInfo.iCameraEndMax / lInfo.iTimeLimit) * Time.deltaTime * 2;
    }
	
	// Update is called once per frame
	void Update () {
        transform.position = Vector3.MoveTowards(transform.position, target, speed);
    }
}
