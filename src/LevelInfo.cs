/*
 * Per-scene settings set in the inspector. On Awake it chooses which HUD GameMaster loads and the
 * matching HUD index. The remaining public values are plain data; only the HUD flags and the bloom
 * intensity are read inside this class.
 */
using UnityEngine;

public class LevelInfo : MonoBehaviour {

	public string sLevelName;

	public bool bHud = true;

	// Level information about the level and the players capibilities within the level
	public bool bCrystalRunHUD;
	public bool bDefaultHUD;
	public bool bBossHUD;
	public bool bLightRunHUD;
	public bool bWorldHUD;

	public int goldTime;
	public int silverTime;
	public int bronzeTime;

	public bool bWorldLevel;
	public bool bBackGround;
	public int iTimeGoal;
	public int iTimeLimit;
	public int iCameraType;
	public int iCameraSpeed;
	public int iCameraYDist;
	public int iCameraXDist;
	public int iCameraZDist; 
	/// <summary>
	/// These two are floats despite the i prefix.
	/// </summary>
	public float iCameraYMin;
	public float iCameraYMax;
	public int iCameraStartMin;
	public int iCameraEndMax;
	public int iCameraYLimitUp;
	public int iCameraClipDistance;
	public float fCamYUpBlendRate;
	public float fCamYDownBlendRate;
	public bool bFog;
	public Color cFogColor;
	public int iKillZone;
	public Transform cameraLocation;
	public Transform cameraTarget;
	public bool bTesting;
	public Color cBackground;
	public bool bExtraCam;
	
	public bool bCustomBloom;
	public float bloomThresh;
	public float bloomKnee;
	public float bloomRad;
	public bool bDOF = true;
	public float blurRadius;

	/// <summary>
	/// Not public, so the inspector cannot change it. No shown code assigns it, so
	/// GetBloomIntensity returns 0.2.
	/// </summary>
	float bloomIntensity = .2f;

	public bool bSkybox = true;

	public int powerGelsRemaining;

	//Run Values
	public int timeRemaining;

	/// <summary>
	/// Only the first true flag applies, in the order crystal run, default, boss, light run, world.
	/// Each loads its HUD and sets its index (2, 0, 3, 1, 4). With no flag set, neither call is
	/// made.
	/// </summary>
	void Awake(){
		if(bCrystalRunHUD){
			GameMaster.gMaster.LoadCrystalRunHUD();
			GameMaster.gMaster.SetHUDIndex(2);
		} else if (bDefaultHUD) {
			GameMaster.gMaster.LoadDefaultHUD();
			GameMaster.gMaster.SetHUDIndex(0);
		} else if(bBossHUD){
			GameMaster.gMaster.LoadBossHUD();
			GameMaster.gMaster.SetHUDIndex(3);
		} else if(bLightRunHUD){
			GameMaster.gMaster.LoadLightRunHUD();
			GameMaster.gMaster.SetHUDIndex(1);
		} else if(bWorldHUD){
			GameMaster.gMaster.LoadWorldHUD();
			GameMaster.gMaster.SetHUDIndex(4);
		}
	}

	public float GetBloomIntensity(){
		return bloomIntensity;
	}
}
