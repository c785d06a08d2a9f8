/*
 * Menu entry that leaves the game for the main menu. It unloads its pane and fades the backdrop
 * out at 2 alpha per second, about 0.5 s from full. It then saves, resets GameMaster with a fresh
 * GameData and loads the main menu.
 */
using UnityEngine;
using System.Collections;

public class MainMenuElement : menuElement {

    public GUITexture backdrop;
    public override void Activate()
    {
        transform.parent.GetComponent<menuPane>().Unload();
        StartCoroutine("FadeOut");
    }

    IEnumerator FadeOut()
    {
        GameMaster.gMaster.UnPauseGame();
        GameMaster.gMaster.FadeToBlack();

        while (backdrop.color.a > 0)
        {            
            backdrop.color = new Vector4(backdrop.color.r, backdrop.color.g, backdrop.color.b, backdrop.color.a - Time.deltaTime * 2);
            yield return new WaitForEndOfFrame();
        }

        GameMaster.gMaster.Save();
        GameMaster.gMaster.ResetVariableMMenu();
        GameMaster.gMaster.gameSave = new GameData();
        GameMaster.gMaster.LoadMain();
    }
}
