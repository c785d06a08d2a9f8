using UnityEngine;

/// <summary>
/// Has no behaviour, since Start and Update are both empty.
/// </summary>
public class ShareMat : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
}
