using UnityEngine;

public class Revert : MonoBehaviour {

	void Start(){							//join the game master's reset list
		GameMaster.gMaster.ResetItems(this);
	}

	public void GameReset(){				//receive game reset messages

		foreach(Transform t in transform){	//run thorough all bounding triggers
			// Sends to direct children only; grandchildren get no Enable message.
			t.gameObject.SendMessage("Enable");				//re-enable for next round.
		}
	}
}
