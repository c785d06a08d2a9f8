/*
 * Counts a level timer down by one each second. It starts from LevelInfo's iTimeLimit, or from 0
 * when no LevelInfo-tagged object exists, and skips ticks while bPause is set.
 */
using UnityEngine;

/*
 * ================================================================================================
 *
 * Contains logic for level timer tracker UI element.
 *
 * ================================================================================================
 */

public class Timer : MonoBehaviour {
	int ilevelTimer;

	public LevelInfo levInfo;

	bool bPause;

	void Start()
	{

		if (GameObject.FindGameObjectWithTag("LevelInfo")) {
			levInfo = GameObject.FindGameObjectWithTag ("LevelInfo").GetComponent<LevelInfo>();
			ilevelTimer = levInfo.iTimeLimit;
		} else {
			ilevelTimer = 0;
		}
		// The first tick comes 1 second after Start, then one every second. There is no lower
		// bound, so the time goes negative.
		InvokeRepeating("Countdown", 1f, 1f);

	}

	void Update()
	{

	}

	void Countdown()
	{
		if (bPause) {
			return;
		}
		ilevelTimer--;
	}


	//-------------------------- Public functions -----------------------------------//

	public void Enable()
	{
		// Enable sets bPause true, which halts the countdown; Disable clears it and resumes
		// counting.
		bPause = true;
	}

	public void Disable()
	{
		bPause = false;
	}

	public void SetTime(int time)
	{
		ilevelTimer = time;
	}

	public int GetTime()
	{
		return ilevelTimer;
	}
}
