using UnityEngine;

public class MoveDirectionalLight : MonoBehaviour {

    public LevelInfo lInfo;

    Vector3 target;
    float speed;

	// Use this for initialization
	void Start () {
        target = transform.position + new Vector3(lInfo.iCameraEndMax * 2, 0, 0);
        speed = ((float)lInfo.iCameraEndMax / lInfo.iTimeLimit) * 2;
    }
	
	// Update is called once per frame
	void Update () {
        transform.position = Vector3.MoveTowards(transform.position, target, speed * Time.deltaTime);
    }
}
