/*
 * Removes the named save slot. When Steam is initialized it deletes the file from Steam remote
 * storage, and otherwise from disk. It then unloads the parent pane and loads mPane.
 */
using UnityEngine;

public class DeleteSave : menuElement {

    /// <summary>
    /// Holds the value given to SetName. Steam uses the name as it is, while the disk path adds a
    /// .dat suffix.
    /// </summary>
    private string sName;
	public override void Activate()
	{
		if (SteamManager.Initialized) {
			if(Steamworks.SteamRemoteStorage.FileExists(sName)){
				Steamworks.SteamRemoteStorage.FileDelete(sName);
			}
		
			transform.parent.GetComponent<menuPane>().Unload();
			mPane.Load ();
		} else {
			System.IO.File.Delete(Application.persistentDataPath + "/" + sName + ".dat");

			transform.parent.GetComponent<menuPane>().Unload();
			mPane.Load ();
		}
	}

    public void SetName(string slotName)
    {
        sName = slotName;
    }
}
