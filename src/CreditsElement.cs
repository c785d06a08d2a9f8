/*
 * Unloads the menu pane, fades out, spawns the credits with this element's parent as the return
 * menu, and pauses the tagged music.
 */
using UnityEngine;

public class CreditsElement : menuElement {

    public GameObject credits;

    public override void Activate()
    {
		mPane.Unload ();
        GameMaster.gMaster.FadeOut();
        GameObject cred = Instantiate(credits, Vector3.zero, Quaternion.identity);
        cred.GetComponent<CreditsScroll>().SetMenu(transform.parent.transform);
        GameObject.FindGameObjectWithTag("Music").GetComponent<LevelMusic>().Pause();
    }
}
