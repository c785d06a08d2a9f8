/*
 * Saves the game and the config, then ends the game by killing its process.
 */
using UnityEngine;

public class ExitGameElement : menuElement {

    public override void Activate()
    {
        GameMaster.gMaster.Save();
        GameMaster.gMaster.SaveConfig();
		System.Diagnostics.Process.GetCurrentProcess().Kill();
    }
}
