/*
 * Polls input every frame in an endless coroutine and decides whether the player last used the
 * keyboard or a gamepad. It records the result in GameMaster.bShowKeyboard and forwards it to each
 * SwitchIcon. Only the first matching test in the chain acts in a frame. Any switch is followed by
 * a one second pause before polling resumes, so icons cannot flicker between modes.
 */
using UnityEngine;
using System.Collections;

public class HelpInfoHandler : MonoBehaviour {

	/// <summary>
	/// Every icon gets ShowKeyboard or HideKeyboard on each switch call, even when the mode has not
	/// changed.
	/// </summary>
	public SwitchIcon[] iconList;

	/// <summary>
	/// Set by either switch method and cleared after the frame's yield, which adds one pause per
	/// switch.
	/// </summary>
	bool bDelaySwitch;

    void OnEnable()
    {
        // The coroutine starts again on each enable, in place of the one a disabled component
        // keeps running. Its loop never exits by itself.
        StopCoroutine("InterfaceTrigger");
        StartCoroutine("InterfaceTrigger");
    }

    IEnumerator InterfaceTrigger()
    {
        while (true)
        {
            // Arrow keys are tested before the axes, so a held arrow key counts as keyboard even
            // while an axis reads a value.
            if (Input.GetKey(KeyCode.RightArrow) || Input.GetKey(KeyCode.LeftArrow) || Input.GetKey(KeyCode.UpArrow) || Input.GetKey(KeyCode.DownArrow))
            {
                ShowKeyboard();
            }
            else if (Mathf.Abs(Input.GetAxis("Vertical")) > 0 || Mathf.Abs(Input.GetAxis("Horizontal")) > 0)
            {
                HideKeyboard();
            }
            else if (Input.GetKey(GameMaster.gMaster.kcJump))
            {
                if (GameMaster.gMaster.kcJump.ToString().StartsWith("Joy"))
                {
                    HideKeyboard();
                }
                else
                {
                    ShowKeyboard();
                }
            }
            else if (Input.GetKey(GameMaster.gMaster.kcJump2))
            {
                if (GameMaster.gMaster.kcJump2.ToString().StartsWith("Joy"))
                {
                    HideKeyboard();
                }
                else
                {
                    ShowKeyboard();
                }
            }
            else if (Input.GetKey(GameMaster.gMaster.kcRun))
            {
                if (GameMaster.gMaster.kcRun.ToString().StartsWith("Joy"))
                {
                    HideKeyboard();
                }
                else
                {
                    ShowKeyboard();
                }
            }
            else if (Input.GetKey(GameMaster.gMaster.kcRun2))
            {
                if (GameMaster.gMaster.kcRun2.ToString().StartsWith("Joy"))
                {
                    HideKeyboard();
                }
                else
                {
                    ShowKeyboard();
                }
            }
            else if (Input.GetKey(GameMaster.gMaster.kcTransform))
            {
                if (GameMaster.gMaster.kcTransform.ToString().StartsWith("Joy"))
                {
                    HideKeyboard();
                }
                else
                {
                    ShowKeyboard();
                }
            }
            else if (Input.GetKey(GameMaster.gMaster.kcTransform2))
            {
                if (GameMaster.gMaster.kcTransform2.ToString().StartsWith("Joy"))
                {
                    HideKeyboard();
                }
                else
                {
                    ShowKeyboard();
                }
            }
            else if (Input.GetKey(GameMaster.gMaster.kcAltTrans))
            {
                if (GameMaster.gMaster.kcAltTrans.ToString().StartsWith("Joy"))
                {
                    HideKeyboard();
                }
                else
                {
                    ShowKeyboard();
                }
            }
            else if (Input.GetKey(GameMaster.gMaster.kcAltTrans2))
            {
                if (GameMaster.gMaster.kcAltTrans2.ToString().StartsWith("Joy"))
                {
                    HideKeyboard();
                }
                else
                {
                    ShowKeyboard();
                }
            }
            else if (Input.GetKey(GameMaster.gMaster.kcSelect))
            {
                if (GameMaster.gMaster.kcSelect.ToString().StartsWith("Joy"))
                {
                    HideKeyboard();
                }
                else
                {
                    ShowKeyboard();
                }
            }
            else if (Input.GetKey(GameMaster.gMaster.kcSelect2))
            {
                if (GameMaster.gMaster.kcSelect2.ToString().StartsWith("Joy"))
                {
                    HideKeyboard();
                }
                else
                {
                    ShowKeyboard();
                }
            }
            else if (Input.GetKey(GameMaster.gMaster.kcStart))
            {
                if (GameMaster.gMaster.kcStart.ToString().StartsWith("Joy"))
                {
                    HideKeyboard();
                }
                else
                {
                    ShowKeyboard();
                }
            }
            else if (Input.GetKey(GameMaster.gMaster.kcStart2))
            {
                if (GameMaster.gMaster.kcStart2.ToString().StartsWith("Joy"))
                {
                    HideKeyboard();
                }
                else
                {
                    ShowKeyboard();
                }
            }


            // After a switch, the wait makes one loop last one frame plus one second. A key held
            // down therefore re-runs the switch about once a second, not every frame.
            yield return new WaitForEndOfFrame();
			if (bDelaySwitch) {
				bDelaySwitch = false;
				yield return new WaitForSeconds(1.0f);
			}
        }
    }

    private void ShowKeyboard()
    {
        // The shared flag is written on every call, and whatever else reads it sees the change at
        // once.
        GameMaster.gMaster.bShowKeyboard = true;
		bDelaySwitch = true;
		for (int i = 0; i < iconList.Length; ++i) {
			iconList[i].ShowKeyboard();
		}
    }

    private void HideKeyboard()
    {
        // This mirrors ShowKeyboard, so both directions share the same one second pause.
        GameMaster.gMaster.bShowKeyboard = false;
		bDelaySwitch = true;
		for (int i = 0; i < iconList.Length; ++i) {
			iconList[i].HideKeyboard();
		}
    }

    // Switches from gamepad button to keyboard when pressing a key
}
