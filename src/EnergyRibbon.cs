/*
 * Scrolls two textures along a ribbon mesh every frame and mirrors them horizontally to follow
 * GameMaster's left-trigger state.
 */
using UnityEngine;
using System.Collections;

public class EnergyRibbon : MonoBehaviour {

	public GameObject mesh;
	public float scrollSpeed;
	Material mat;

	void Start () {
		mat = mesh.GetComponent<Renderer> ().material;
		StartCoroutine ("ScrollTexture");
	}

	IEnumerator ScrollTexture () {
		while (true) {
			// The x scale of both textures is negative while bLeftTrigger is held and positive
			// otherwise. Because the offset below always grows, mirroring reverses the direction
			// the pattern appears to move, and flipping both keeps them aligned.
			if (!GameMaster.gMaster.bLeftTrigger && mat.GetTextureScale ("_MainTex").x < 0) {
				mat.SetTextureScale ("_MainTex", new Vector2 (mat.GetTextureScale ("_MainTex").x * -1, mat.GetTextureScale ("_MainTex").y));
				mat.SetTextureScale ("_SecTex", new Vector2 (mat.GetTextureScale ("_SecTex").x * -1, mat.GetTextureScale ("_SecTex").y));
			}
			if (GameMaster.gMaster.bLeftTrigger && mat.GetTextureScale ("_MainTex").x > 0) {
				mat.SetTextureScale ("_MainTex", new Vector2 (mat.GetTextureScale ("_MainTex").x * -1, mat.GetTextureScale ("_MainTex").y));
				mat.SetTextureScale ("_SecTex", new Vector2 (mat.GetTextureScale ("_SecTex").x * -1, mat.GetTextureScale ("_SecTex").y));
			}

			// The offset grows by scrollSpeed units per second whatever the frame rate, while the
			// y offset is pinned to 0.
			float offset = Time.deltaTime * scrollSpeed;

			mat.SetTextureOffset ("_MainTex", new Vector2 (mat.GetTextureOffset ("_MainTex").x + offset, 0));
			mat.SetTextureOffset ("_SecTex", new Vector2 (mat.GetTextureOffset ("_SecTex").x + offset, 0));
			yield return new WaitForEndOfFrame ();
		}
	}
}
