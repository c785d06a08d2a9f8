/*
 * Menu entry that restarts the current level. It flags its pane as the pause menu before unloading
 * it and fades the backdrop out in unscaled time. It resets the spawn time in scenes with a build
 * index above 4 and requests a hard reset before restarting.
 */
using UnityEngine;
using System.Collections;

public class RestartLevelElement : menuElement {

    public GUITexture backdrop;
    public override void Activate()
    {
        transform.parent.GetComponent<menuPane>().bPauseMenu = true;
        transform.parent.GetComponent<menuPane>().Unload();
        StartCoroutine("FadeBackground");
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex > 4)
        {
            GameMaster.gMaster.ResetTimeOnSpawn();
        }
        GameMaster.gMaster.bHardReset = true;
        GameMaster.gMaster.RestartLevel();
    }

    IEnumerator FadeOut()
    {
        yield return new WaitForSeconds(1);
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex > 4)
        {
            GameMaster.gMaster.ResetTimeOnSpawn();
        }
        GameMaster.gMaster.RestartLevel();
    }

    IEnumerator FadeBackground()
    {
        while (backdrop.color.a > 0)
        {
            // Unscaled time keeps the fade of 2 alpha per second running even when Time.timeScale
            // is zero.
            backdrop.color = new Vector4(backdrop.color.r, backdrop.color.g, backdrop.color.b, backdrop.color.a - Time.unscaledDeltaTime * 2);
            yield return new WaitForEndOfFrame();
        }
    }
}
