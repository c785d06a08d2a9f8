/*
 * Plays a splash sequence that shows each texture in logos on fadeMat in turn: it fades in from
 * black, holds for three seconds, fades out, then hides movieMesh and calls GameMaster.StartGame.
 * LogoFader steps through the array and starts FadeInOut again each time that coroutine sets
 * bComplete. A key press during the sequence stops the regular fade and runs FadeOut, which dims
 * quickly, stops LogoFader, destroys this object and starts the game. In level-testing mode
 * nothing runs except hiding the mesh.
 */
using UnityEngine;
using System.Collections;

public class LogoHandler : MonoBehaviour 
{
	public Texture2D[] logos;
	public Material fadeMat;
	public MeshRenderer movieMesh;

	/// <summary>
	/// Index of the logo now shown; it reaches logos.Length when the sequence is done.
	/// </summary>
	private int count = 0;
	private bool bComplete = false;
	private bool bFading = false;
	private bool bInput = true;

	void Start()
	{
		if(!GameMaster.gMaster.bLevelTesting)
		{
			fadeMat.SetColor("_Color", Color.black);
			if(!GameMaster.gMaster.bLevelTesting && logos.Length > 0)
			{
				StartCoroutine("LogoFader");
			}
			else
			{
				// Clearing bInput keeps a key press from running FadeOut once the game has been
				// started here.
				bInput = false;
				GameMaster.gMaster.StartGame();
			}
		}
		else
		{
			movieMesh.enabled = false;
		}
	}

	void Update()
	{
		if(Input.anyKeyDown && !GameMaster.gMaster.bLevelTesting && !bFading && bInput)
		{
			// bFading makes only the first key press count.
			bFading = true;
			// The regular fade is stopped so it does not fight FadeOut over _Color.
			StopCoroutine("FadeInOut");
			StartCoroutine("FadeOut");
		}
	}

	IEnumerator LogoFader()
	{
		// Start only runs this when logos is non-empty, so logos[0] exists.
		fadeMat.SetTexture("_MainTex", logos[count]);

		StartCoroutine("FadeInOut");

		while(count < logos.Length)
		{
			if(bComplete)
			{
				// Starting FadeInOut clears bComplete before its first yield, so count advances
				// once per logo.
				count++;
				if(count < logos.Length)
				{
					fadeMat.SetTexture("_MainTex", logos[count]);
					StartCoroutine("FadeInOut");
				}
			}
			yield return new WaitForEndOfFrame();
		}
		movieMesh.enabled = false;
		bInput = false;
		GameMaster.gMaster.StartGame();
	}

	IEnumerator FadeInOut()
	{
		Vector4 colVar = new Vector4(1,1,1,1);
		bComplete = false;

		while(fadeMat.color.r < 1)
		{
			Vector4 tempColor = fadeMat.color;
			// Adds 2 per second to every channel, so 0 to 1 takes about half a second; the loop
			// checks only red.
			tempColor += colVar * Time.deltaTime * 2;
			fadeMat.SetColor("_Color", tempColor);
			yield return new WaitForEndOfFrame();
		}

		yield return new WaitForSeconds(3f);

		while(fadeMat.color.r > 0)
		{
			Vector4 tempColor = fadeMat.color;
			tempColor -= colVar * Time.deltaTime * 2;
			fadeMat.SetColor("_Color", tempColor);
			yield return new WaitForEndOfFrame();
		}

		bComplete = true;
	}

	IEnumerator FadeOut()
	{
		float fade = 1;
		Vector4 tempColor = fadeMat.color;

		while(fadeMat.color.r > 0)
		{
			fade = Mathf.Clamp(fade - Time.deltaTime * 10, 0, 1);
			// fade drops 10 per second and multiplies into the colour each frame, so the colour
			// shrinks compounding and hits zero once fade clamps to 0, after about 0.1 s.
			tempColor *= fade;
			fadeMat.SetColor("_Color", tempColor);
			yield return new WaitForEndOfFrame();
		}

		StopCoroutine("LogoFader");
		movieMesh.enabled = false;
		bInput = false;
		DestroyImmediate(gameObject);
		GameMaster.gMaster.StartGame();
	}
}
