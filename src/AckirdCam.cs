/*
 * Moves this object onto the game camera's position every frame.
 */
using UnityEngine;

public class AckirdCam : MonoBehaviour
{
	Transform camTrans;
	Transform tTrans;

	void Start()
	{
		tTrans = transform;
		camTrans = GameMaster.gMaster.GetCamTransform();
	}
	void Update () 
	{
		tTrans.position = camTrans.position;
	}
}
