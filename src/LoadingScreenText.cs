/*
 * Shows the level name, an optional crystal run label and a "squish" model while a level loads.
 * The object survives the scene change. Text offsets and font sizes scale to the screen width.
 * Other code drives FadeIn and FadeOut once per frame and reads progress from GameMaster flags.
 * After fading out, the object waits for GameMaster.bFading and then destroys itself.
 */
using UnityEngine;
using System.Collections;

public class LoadingScreenText : MonoBehaviour {

	public float fadeOutDelay;
	public GUIText levelName;
	public GUIText crystalRun;
	public Transform squish;
	public Transform[] squishGeo;

	private float fade;

	private Vector2 levelTextOffset;
	private Vector2 hintInfoOffset;
	private float ratio;

	private float levelSize;
	private float infoSize;

	void Awake()
	{
		// Kept across the scene load, so the screen can stay up while the next level loads.
		DontDestroyOnLoad(this);

		levelTextOffset.x = levelName.pixelOffset.x;
		levelTextOffset.y = levelName.pixelOffset.y;
		hintInfoOffset.x = crystalRun.pixelOffset.x;
		hintInfoOffset.y = crystalRun.pixelOffset.y;

		// Only the width sets the ratio. At 1920 wide the ratio is 1.5, so a 40 point font becomes
		// 60, and the int cast drops any fraction.
		ratio = Screen.width / 1280.0f;
		levelSize = levelName.fontSize;
		infoSize = crystalRun.fontSize;

		levelName.pixelOffset = levelTextOffset * ratio;
		crystalRun.pixelOffset = hintInfoOffset * ratio;

		levelName.fontSize = (int)(levelSize * ratio);
		crystalRun.fontSize = (int)(infoSize * ratio);
		GameMaster.gMaster.BackScreenDisable();
	}

	// Use this for initialization
	void Start () {
		// Everything starts fully transparent, so the first FadeIn calls ramp it up from nothing.
		levelName.color = new Vector4(1f,1f,1f,0);
		crystalRun.color = new Vector4(1f,1f,1f,0);

		for(int i = 0; i < squishGeo.Length; ++i)
		{
			squishGeo[i].GetComponent<Renderer>().material.color = new Vector4(0,0,0,0);
		}
	}

	IEnumerator Wait()
	{
		while(GameMaster.gMaster.bLevelSync == false)
		{
			yield return new WaitForEndOfFrame();
		}

		GameMaster.gMaster.bLevelSync = false;
	}

	public void SetName(string name)
	{
		levelName.text = name;
		if(levelName.text == "Diacris")
		{
			// The yaw of the squish model depends only on this one level name: -90 for that name
			// and 90 for any other.
			squish.eulerAngles = new Vector3(0, -90, 0);
		}
		else
		{
			squish.eulerAngles = new Vector3(0, 90, 0);
		}
	}
	
	public void FadeIn()
	{
		// Alpha rises 1.5 per second, so from zero it passes 0.93 after about 0.62 seconds.
		fade += Time.deltaTime * 1.5f;

		levelName.color = new Color(1,1,1,fade);
		if(GameMaster.gMaster.bCrystalRun)
		{
			crystalRun.color = new Color (1, 1, 1, fade);
		}

		for (int i = 0; i < squishGeo.Length; ++i)
		{
			squishGeo [i].GetComponent<Renderer> ().material.color = new Color (fade, fade, fade, fade);
			// Each model snaps to opaque once its alpha passes 0.95, ahead of the text.
			if(squishGeo [i].GetComponent<Renderer> ().material.color.a > 0.95f)
			{
				squishGeo [i].GetComponent<Renderer> ().material.color = new Color (1, 1, 1, 1);
			}
		}

		// Past 0.93 everything snaps fully opaque. Every later call sets bLoadScreenLoaded again.
		if(fade > 0.93f)
		{
			levelName.color = new Color(1,1,1,1);
			if(GameMaster.gMaster.bCrystalRun)
			{
				crystalRun.color = new Color (1, 1, 1, 1);
			}
			for (int i = 0; i < squishGeo.Length; ++i)
			{
				squishGeo [i].GetComponent<Renderer> ().material.color = new Color (1, 1, 1, 1);
			}
			GameMaster.gMaster.bLoadScreenLoaded = true;
		}
	}

	public void FadeOut()
	{
		// The fade starts from the label's current alpha, not from the field. After a completed
		// fade-in that alpha is 1, so it drops below 0.05 in about 0.63 seconds.
		fade = levelName.color.a - Time.deltaTime * 1.5f;
		levelName.color = new Color(1,1,1,fade);
		if(GameMaster.gMaster.bCrystalRun)
		{
			crystalRun.color = new Color (1, 1, 1, fade);
		}

		for (int i = 0; i < squishGeo.Length; ++i)
		{
			squishGeo [i].GetComponent<Renderer> ().material.color = new Color (fade, fade, fade, fade);
		}

		// Near zero, everything is cleared to black and transparent, and the flags report that the
		// fade is done. The crystal run mark is reset and destruction is queued.
		if(fade < 0.05f)
		{
			for (int i = 0; i < squishGeo.Length; ++i)
			{
				squishGeo [i].GetComponent<Renderer> ().material.color = new Color (0, 0, 0, 0);
			}
			levelName.color = new Color(0,0,0,0);
			if(GameMaster.gMaster.bCrystalRun)
			{
				crystalRun.color = new Color (0, 0, 0, 0);
			}
			GameMaster.gMaster.bLoadingFaded = true;
			GameMaster.gMaster.bLoadScreenLoaded = false;
			GameMaster.gMaster.bCrystalRun = false;
			GameMaster.gMaster.BackScreenEnableBlack();
			StartCoroutine("DelayKill");
		}
	}

	/// <summary>
	/// Resets the ramp and both flags so that a later FadeIn starts again from zero.
	/// </summary>
	public void ZeroFade()
	{
		fade = 0;
		GameMaster.gMaster.bLoadingFaded = false;
		GameMaster.gMaster.bLoadScreenLoaded = false;
	}

	public void DestroyAfterFade()
	{
	}

	IEnumerator DelayKill()
	{
		// The object lives until GameMaster starts its own fade, then it is destroyed.
		while(GameMaster.gMaster.bFading == false)
			yield return new WaitForEndOfFrame();

		Destroy(gameObject);
	}

}
