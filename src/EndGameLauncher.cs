/*
 * Sets the end skybox, asks GameMaster to fade in, and activates the cutscene object only once
 * GameMaster reports the fade finished.
 */
using UnityEngine;
using System.Collections;

public class EndGameLauncher : MonoBehaviour {

	public Material sBox;
	public GameObject go;

	// Use this for initialization
	void Start () {
		RenderSettings.skybox = sBox;
		StartCoroutine ("LoadCutscene");
	}

	IEnumerator LoadCutscene () {
		GameMaster.gMaster.FadeIn();
		while (GameMaster.gMaster.bFading) {
			yield return new WaitForEndOfFrame();
		}
		go.SetActive (true);
	}
}
