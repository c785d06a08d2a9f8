/*
 * A toggle entry that shows On or Off from GameMaster's VSync state at Start; Activate flips the
 * label and QualitySettings.vSyncCount between 0 and 1.
 */
using UnityEngine;

public class VsyncElement : ResolutionElement
{
	public GUIText gState;
	
	private string sOn = "On";
	private string sOff = "Off";
	
	void Start()
	{
		if (GameMaster.gMaster.VsyncStat())
			gState.text = sOn;
		else
			gState.text = sOff;
	}
	
	public override void Activate()
	{
		
		// The label text itself holds the current state.
		if (gState.text == sOn)
		{
			gState.text = sOff;
			QualitySettings.vSyncCount = 0;
			GameMaster.gMaster.SetPlayerConfigVSync(false);
		}
		else
		{
			gState.text = sOn;
			GameMaster.gMaster.SetPlayerConfigVSync(true);
			QualitySettings.vSyncCount = 1;
			PlayerPrefs.SetInt("Vsync",1);
		}
	}
}
