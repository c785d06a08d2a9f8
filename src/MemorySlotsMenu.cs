/*
 * Save-slot pane that refreshes every slot label when it loads and adds a delete prompt.
 */
using UnityEngine;

public class MemorySlotsMenu : menuPane {
    public DeleteSave dSave;
    public menuPane mQuestion;
    public GUIText question;

	/// <summary>
	/// Y counts for as long as it is held (GetButton), Delete only on its press. Only a local .dat
	/// file named after the selected element opens the question pane, with that name handed to
	/// DeleteSave.
	/// </summary>
	public override void InputHandler()
    {
        base.InputHandler();
        if (Input.GetButton("Y") || Input.GetKeyDown(KeyCode.Delete))
        {
            string file = Application.persistentDataPath + "/" + menuElements[menuIndex].name + ".dat";
            if (System.IO.File.Exists(file))
            {
                question.text = "Delete " + menuElements[menuIndex].name + "?";
                Unload();
                dSave.SetName(menuElements[menuIndex].name);
                mQuestion.Load();
            }
        }
    }

    public override void Load()
    {
        base.Load();
        for (int i = 0; i < menuElements.Length; i++)
        {
            menuElements[i].Special();
        }
        GameMaster.gMaster.EnableDeleteText();
    }

    public override void Unload()
    {
        base.Unload();
        GameMaster.gMaster.DisablePromptText();
    }
}
