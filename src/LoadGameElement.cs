/*
 * Menu entry for one save slot, named after its GameObject. When Steam is initialized, a slot
 * exists if Steam Remote Storage has a file of that name; otherwise GameMaster.SaveExist decides.
 * The label shows the save's completion, and activating either loads an existing slot or starts a
 * new game saved to it.
 */
using UnityEngine;
using Steamworks;

public class LoadGameElement : menuElement {

    /// <summary>
    /// Set on the first activation and never cleared here, so repeated presses do nothing.
    /// </summary>
    private bool bTriggerOnce;
    string slotName;
    // Use this for initialization
	void Start () {
        slotName = transform.name;
        if (SteamManager.Initialized)
        {
            if (SteamRemoteStorage.FileExists(slotName))
            {
                GameData save = GameMaster.gMaster.ReadFile(slotName);
                // One decimal place, so a completion of 57.36 shows as "57.4%". Empty slots keep
                // their designed label.
                gText.text = save.PercentComplete().ToString("0.0") + "%";
            }
        }
        else
        {
            if (GameMaster.gMaster.SaveExist(slotName))
            {
                GameData save = GameMaster.gMaster.ReadFile(slotName);
                gText.text = save.PercentComplete().ToString("0.0") + "%";
            }
        }
	}

    public override void Activate()
    {
        if (!bTriggerOnce)
        {
            bTriggerOnce = true;
            mPane.Unload();
            if (SteamManager.Initialized)
            {
                if (SteamRemoteStorage.FileExists(slotName))
                {
                    GameMaster.gMaster.HideSteamName();
                    GameMaster.gMaster.Load(slotName);
                    GameMaster.gMaster.ResumeGame();
                }
                else
                {
                    // A missing slot gets a save written under its name before the opening
                    // cutscene starts.
                    GameMaster.gMaster.HideSteamName();
                    GameMaster.gMaster.Save(slotName);
                    GameMaster.gMaster.EnableCutscene();
                }
            }
            else
            {
                if (GameMaster.gMaster.SaveExist(slotName))
                {
                    GameMaster.gMaster.HideSteamName();
                    GameMaster.gMaster.Load(slotName);
                    GameMaster.gMaster.ResumeGame();
                }
                else
                {
                    GameMaster.gMaster.HideSteamName();
                    GameMaster.gMaster.Save(slotName);
                    GameMaster.gMaster.EnableCutscene();
                }
            }
        }
    }
    /// <summary>
    /// Refreshes the label; MemorySlotsMenu.Load calls this for each element. Without Steam, a
    /// missing slot reverts to its slot name. With Steam, a missing file leaves the label as it
    /// was.
    /// </summary>
    public override void Special()
    {
        if(SteamManager.Initialized)
        {
            if (SteamRemoteStorage.FileExists(slotName))
            {
                GameData save = GameMaster.gMaster.ReadFile(slotName);
                gText.text = save.PercentComplete().ToString("0.0") + "%";
            }
        }
        else
        {
            if (GameMaster.gMaster.SaveExist(slotName))
            {
                GameData save = GameMaster.gMaster.ReadFile(slotName);
                gText.text = save.PercentComplete().ToString("0.0") + "%";
            }
            else
            {
                gText.text = slotName;
            }
        }
    }
}
