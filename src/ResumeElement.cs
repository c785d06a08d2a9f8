/*
 * Menu entry that unloads its parent pane and unpauses the game.
 */
using UnityEngine;

public class ResumeElement : menuElement {
    public override void Activate()
    {
        transform.parent.GetComponent<menuPane>().Unload();
        GameMaster.gMaster.UnPauseGame();
    }
}
