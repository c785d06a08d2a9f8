/*
 * Unpauses, unloads its parent menu pane, then calls GameMaster's WorldMap.
 */
using UnityEngine;

public class WorldMapElement : menuElement 
{
	public override void Activate()
	{
		GameMaster.gMaster.UnPauseGameLite ();
		transform.parent.GetComponent<menuPane> ().Unload ();
		
		
		GameMaster.gMaster.WorldMap ();
	}
}
