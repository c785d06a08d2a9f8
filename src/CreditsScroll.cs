/*
 * Scrolls the credits up and manages the music around them. The music fades in at start, scrolling
 * waits for GameMaster's fade to end, and any key after a one-second delay skips ahead. Either way
 * the credits hide while the music fades out. Return then loads the stored menu pane and restarts
 * level music, or calls GameMaster.LoadMain when no menu was set, and destroys this object.
 */
using UnityEngine;
using System.Collections;

public class CreditsScroll : MonoBehaviour
{
	AudioSource aSource;
	public bool bEnd;
	public Transform credits;
	public float creditsEnd;
	public float speed;
	Transform mainMenu;
	Vector3 increment;
	bool bDelayInput;
	float desiredVolume;
	bool bDisable;

	void Awake()
	{
		bDisable = false;
		aSource = GetComponent<AudioSource>();
		desiredVolume = aSource.volume * GameMaster.gMaster.musicVol;
		bDelayInput = true;
		increment = Vector3.zero;
		StartCoroutine("FadeInMusic");
		StartCoroutine("ScrollText");
		StartCoroutine("InputDelay");
	}

	IEnumerator ScrollText()
	{
		// The end height scales with screen width against 1280; for example, a width of 1920 gives
		// a ratio of 1.5 and turns creditsEnd 1000 into 1500.
		float ratio = Screen.width / 1280.0f;
		float endCredits = creditsEnd * ratio;

		while(GameMaster.gMaster.bFading)
		{
			yield return new WaitForEndOfFrame();
		}
		GameMaster.gMaster.BackScreenDisable();

		while(credits.position.y < endCredits)
		{
			increment.y = Time.deltaTime * speed;
			credits.position += increment;

			// Input is polled only inside this loop, so keys pressed after the scroll ends are
			// ignored.
			InputHandler();
			yield return new WaitForEndOfFrame();
		}
		// Both branches end in FadeOutMusic. Unload also stops the other coroutines, including an
		// unfinished fade-in.
		if(bEnd)
		{
			StartCoroutine("FadeOutMusic");
		}
		else
		{
			Unload();
		}
	}

	IEnumerator InputDelay()
	{
		yield return new WaitForSeconds(1.0f);
		bDelayInput = false;
	}
	public void Unload()
	{
		if(bEnd)
		{
			// Stops the scroll so it does not start a second fade-out when it ends.
			StopCoroutine("ScrollText");
			StartCoroutine("FadeOutMusic");
		}
		else
		{
			// Stops the fade-in and input delay too, so the fade-out does not fight a rising
			// volume.
			StopAllCoroutines();
			StartCoroutine("FadeOutMusic");
		}
	}

	void Return()
	{
		GameMaster.gMaster.FadeIn();
		if(mainMenu == null)
		{
			GameMaster.gMaster.LoadMain();
		}
		else
		{
			mainMenu.GetComponent<menuPane>().Load();
			GameObject.FindGameObjectWithTag("Music").GetComponent<LevelMusic>().Play();
		}
		Destroy(gameObject);
	}
	
	void InputHandler()
	{
		if(Input.anyKey && !bDelayInput && !bDisable)
		{
			// Set first so that a held key unloads only once.
			bDisable = true;
			GameMaster.gMaster.BackScreenEnableBlack();
			Unload();
		}
	}

	public void SetMenu(Transform menu)
	{
		mainMenu = menu;
	}

	IEnumerator FadeInMusic()
	{
		aSource.volume = 0;
		aSource.Play();

		while(aSource.volume < desiredVolume)
		{
			// Fades in at 1.5 per second and fades out below at 0.75 per second, so a volume of
			// 1.0 fades out in about 1.33 s.
			aSource.volume += Time.deltaTime * 1.5f;
			yield return new WaitForEndOfFrame();
		}
	}

	IEnumerator FadeOutMusic()
	{
		credits.gameObject.SetActive(false);
		while(aSource.volume > 0.0f)
		{
			aSource.volume -= (Time.deltaTime * 0.75f);
			yield return new WaitForEndOfFrame();
		}
		Return();
	}

	public void PauseMusic()
	{
		aSource.Pause();
	}
}
