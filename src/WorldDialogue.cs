/*
 * The first player entry plays one story dialogue, chosen by the furthest completed save entry
 * that is checked. Later entries play a random one of the first four game dialogues. Exiting
 * deactivates the current game and story dialogue.
 */
using UnityEngine;

/*
 * ======================================================================================
 * 
 * Plays a story dialogue based on save progress, then random game dialogues afterwards.
 * 
 * ======================================================================================
 */

public class WorldDialogue : MonoBehaviour {
	public Dialogue[] storyDialogue;
	public Dialogue[] gameDialogue;

	int storyIndex;
	int gameIndex;
	/// <summary>
	/// Set on the first PlayStory even when no entry matched, so a story plays at most once per
	/// object lifetime.
	/// </summary>
	bool bStory;

	void OnTriggerEnter(Collider collider)
	{
		if (collider.CompareTag("Player"))
		{
			StartDialogue();
		}
	}

	void OnTriggerExit(Collider collider)
	{
		if (collider.CompareTag("Player"))
		{
			StopDialogue();
		}
	}

	void PlayStory()
	{
		bStory = true;
		// Checked from highest to lowest so the furthest progress wins. If entries 30 and 14 are
		// complete, index 2 plays.
		if (GameMaster.gMaster.gameSave.gameInfo[48].bComplete) {
			storyDialogue[3].gameObject.SetActive (true);
			storyDialogue[3].Play ();
			storyIndex = 3;
		}
		else if(GameMaster.gMaster.gameSave.gameInfo[30].bComplete)
		{
			storyDialogue[2].gameObject.SetActive(true);
			storyDialogue[2].Play();
			storyIndex = 2;
		}
		else if (GameMaster.gMaster.gameSave.gameInfo[22].bComplete)
		{
			storyDialogue[1].gameObject.SetActive(true);
			storyDialogue[1].Play();
			storyIndex = 1;
		}
		else if (GameMaster.gMaster.gameSave.gameInfo[14].bComplete)
		{
			storyDialogue[0].gameObject.SetActive(true);
			storyDialogue[0].Play();
			storyIndex = 0;
		}
	}

	void PlayGame()
	{
		// The int Random.Range excludes its max, so this picks 0 to 3 and gameDialogue needs at
		// least four entries.
		gameIndex = Random.Range(0, 4);
        gameDialogue[gameIndex].gameObject.SetActive(true);
		gameDialogue[gameIndex].Play();
	}

	void StartDialogue()
	{
		if (!bStory) {
            PlayStory();
		} else {
            PlayGame();
		}
	}

	/// <summary>
	/// Deactivates the last chosen game and story dialogue; both indices start at 0 before anything
	/// has been picked.
	/// </summary>
	void StopDialogue()
	{
        gameDialogue[gameIndex].Deactivate();
        storyDialogue[storyIndex].Deactivate();
	}
}
