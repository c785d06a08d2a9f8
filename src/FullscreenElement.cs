/*
 * Toggles fullscreen mode, shows On or Off in gState, applies the mode to the screen and stores it
 * in GameMaster.
 */
using UnityEngine;

public class FullscreenElement : ResolutionElement {

    public GUIText gState;

    private string sOn = "On";
    private string sOff = "Off";

    void Start()
    {
        if (GameMaster.gMaster.GetFullScreenConfig())
        {
            gState.text = sOn;
        }
        else
        {
            gState.text = sOff;
        }
    }

    public override void Activate()
    {
        // The label text, not Screen.fullScreen, decides the new mode, so Start must first set the
        // label from the stored config.
        if (gState.text == sOn)
        {
            gState.text = sOff;
            Screen.fullScreen = false;
            GameMaster.gMaster.SetFullscreen(false);
        }
        else
        {
            gState.text = sOn;
            Screen.fullScreen = true;
            GameMaster.gMaster.SetFullscreen(true);
        }
    }
}
