/*
 * Starts the player camera's cutscene after setting the first shot's location to the camera's
 * current position. The array needs at least one entry.
 */
using UnityEngine;

public class SceneHandler : MonoBehaviour
{
	public SceneSequence[] cutscene;

	public void ActivateCutScene ()
	{
		cutscene [0].camLocation = GameMaster.gMaster.playerCam.transform.position;
		GameMaster.gMaster.playerCam.ActivateCutscene (cutscene);
	}
}
