using UnityEngine;

/// <summary>
/// Help icon with a keyboard and a gamepad version; shows the one for the device used last.
/// </summary>
public class SwitchIcon : MonoBehaviour {

	public GameObject keyboardIcon;
	public GameObject gamepadIcon;

	public void Hide()
	{
		keyboardIcon.SetActive(false);
		gamepadIcon.SetActive(false);
	}

	/// <summary>
	/// Shows the version for the device the game master last saw.
	/// </summary>
	public void ForceShow()
	{
		if (GameMaster.gMaster.bShowKeyboard)
		{
			ShowKeyboard();
		}
		else
		{
			HideKeyboard();
		}
	}

	public void ShowKeyboard()
	{
		keyboardIcon.SetActive(true);
		gamepadIcon.SetActive(false);
	}

	public void HideKeyboard()
	{
		keyboardIcon.SetActive(false);
		gamepadIcon.SetActive(true);
	}
}
