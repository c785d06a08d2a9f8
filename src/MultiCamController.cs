using UnityEngine;
using System.Collections;

/// <summary>
/// The player camera rig, on the main camera. The game master moves it after the player in its
/// LateUpdate (CameraMotion), inside the range xMin..xMax, yMin..yMax set from the level's
/// LevelInfo and by camera zones. The cache values are the range given back on respawn; a
/// checkpoint locks the current range into them.
/// </summary>
public class MultiCamController : MonoBehaviour
{
	// Camera range; a range whose max is not above its min is not applied
	public float xMin, xMax, yMin, yMax;
	// Range restored on respawn
	public float xMinCache, xMaxCache, yMinCache, yMaxCache;

	public Camera extraCam;				// second camera, for levels that use it
	public Behaviour ambientOcclusion;	// image effect on the camera
	public float shakeTime = 0.5f, shakeAmount = 0.3f;

	private Transform camTrans, player;
	private AudioListener aListener;
	private AudioSource aSource;
	private Vector3 vOffset, vShake, vSavedPos, vDefaultPos;
	private Quaternion qSavedRot, qDefaultRot;
	private float fSpeed, fYUpRate, fYDownRate, fShake;
	// Camera type 0 follows the player side on, 3 holds still
	private int iCamType;
	private bool bCamMotion, bCutscene, bExtraCam, bExtraLevel, bCheckpointLock, bSavedPos;

	void Awake()
	{
		camTrans = transform;
		aListener = GetComponent<AudioListener>();
		aSource = GetComponent<AudioSource>();
		vDefaultPos = camTrans.position;
		qDefaultRot = camTrans.rotation;
	}

	#region Follow
	// Called by the game master in LateUpdate while GetCamMotionStat is true
	public void CameraMotion()
	{
		// Take the last shake off before following
		Vector3 pos = camTrans.position - vShake;

		if (iCamType != 3)
		{
			Vector3 target = FollowTarget();
			pos.x = Mathf.Lerp(pos.x, target.x, Rate(fSpeed));
			if (target.y > pos.y)
			{
				pos.y = Mathf.Lerp(pos.y, target.y, Rate(fYUpRate));
			}
			else
			{
				pos.y = Mathf.Lerp(pos.y, target.y, Rate(fYDownRate));
			}
			pos.z = Mathf.Lerp(pos.z, target.z, Rate(fSpeed));
		}

		vShake = Vector3.zero;
		if (fShake > 0f)
		{
			fShake -= Time.deltaTime;
			vShake = new Vector3(Random.Range(-shakeAmount, shakeAmount), Random.Range(-shakeAmount, shakeAmount), 0f);
		}
		camTrans.position = pos + vShake;
	}

	// Where the camera wants to be: at the level's distance from the player, inside the range
	Vector3 FollowTarget()
	{
		Vector3 target = player.position + vOffset;
		if (xMax > xMin)
		{
			target.x = Mathf.Clamp(target.x, xMin, xMax);
		}
		if (yMax > yMin)
		{
			target.y = Mathf.Clamp(target.y, yMin, yMax);
		}
		return target;
	}

	// A rate of 0 follows at once
	float Rate(float rate)
	{
		if (rate > 0f)
		{
			return Time.deltaTime * rate;
		}
		return 1f;
	}

	public bool GetCamMotionStat()
	{
		return bCamMotion && !bCutscene && player != null;
	}

	// Called by the game master once the level's player exists
	public void PlayerConnect()
	{
		player = GameMaster.gMaster.GetPlayerTransform();
		bCheckpointLock = false;
		LoadLevelSettings();
		SetExtraCam(bExtraLevel);
		SetAudioListener(true);
		SetBrightness(GameMaster.gMaster.brightness);
		bCamMotion = true;
	}

	// Stop following, for cinematics that place the camera themselves
	public void FreeCam()
	{
		bCamMotion = false;
	}

	// Back to following the player
	public void SideScrollerCam()
	{
		iCamType = 0;
		bCamMotion = true;
	}

	public void SetCameraType(int cType)
	{
		iCamType = cType;
	}
	#endregion Follow

	#region Level_Settings
	// Reads the camera settings from the level's LevelInfo. After a checkpoint the range saved
	// there is used instead of the level's own.
	public void LoadLevelSettings()
	{
		LevelInfo levInfo = GameMaster.gMaster.levInfo;
		if (levInfo == null)
		{
			return;
		}

		iCamType = levInfo.iCameraType;
		fSpeed = levInfo.iCameraSpeed;
		fYUpRate = levInfo.fCamYUpBlendRate;
		fYDownRate = levInfo.fCamYDownBlendRate;
		if (fYUpRate == 0f)
		{
			fYUpRate = fSpeed;
		}
		if (fYDownRate == 0f)
		{
			fYDownRate = fSpeed;
		}
		vOffset = new Vector3(levInfo.iCameraXDist, levInfo.iCameraYDist, -levInfo.iCameraZDist);
		bExtraLevel = levInfo.bExtraCam;

		if (bCheckpointLock)
		{
			xMin = xMinCache;
			xMax = xMaxCache;
			yMin = yMinCache;
			yMax = yMaxCache;
		}
		else
		{
			xMin = levInfo.iCameraStartMin;
			xMax = levInfo.iCameraEndMax;
			yMin = levInfo.iCameraYMin;
			yMax = levInfo.iCameraYMax;
			CacheRange();

			// Back on the world map, the range it had when the player left it
			if (levInfo.bWorldLevel)
			{
				GameMaster.gMaster.SetWorldCamConstraints();
			}
		}
	}

	// A checkpoint was hit: the current range is the one to restore
	public void LockCamConstraints()
	{
		bCheckpointLock = true;
		CacheRange();
	}

	void CacheRange()
	{
		xMinCache = xMin;
		xMaxCache = xMax;
		yMinCache = yMin;
		yMaxCache = yMax;
	}

	// Level restart: back to the level's own range
	public void UnlockCheckpoint()
	{
		bCheckpointLock = false;
	}

	public void SetXMin(float min)
	{
		xMin = min;
	}

	public void SetXMax(float max)
	{
		xMax = max;
	}

	public void SetYMin(float min)
	{
		yMin = min;
	}

	public void SetYMax(float max)
	{
		yMax = max;
	}

	// The end of the level: the camera stops at cap on x
	public void EndGameCap(float cap)
	{
		xMax = cap;
		xMaxCache = cap;
	}
	#endregion Level_Settings

	#region Positions
	// On respawn: the view from the checkpoint, the saved world map view, or the player
	public void ResetCam()
	{
		if (bCheckpointLock && GameMaster.gMaster.CheckPointStat())
		{
			GameMaster.gMaster.SetChkPointCamConstraints();
		}
		else if (bSavedPos && GameMaster.gMaster.levInfo != null && GameMaster.gMaster.levInfo.bWorldLevel)
		{
			SetCamLocation(vSavedPos, qSavedRot);
		}
		else
		{
			SetCamPosition(FollowTarget());
		}
	}

	// Keeps the current view, to come back to on the world map
	public void SaveCamPos()
	{
		SaveCamPos(camTrans);
	}

	public void SaveCamPos(Transform newPos)
	{
		vSavedPos = newPos.position;
		qSavedRot = newPos.rotation;
		bSavedPos = true;
	}

	public void SetCamPosition(Vector3 position)
	{
		vShake = Vector3.zero;
		camTrans.position = position;
	}

	public void SetCamLocation(Vector3 position, Quaternion rotation)
	{
		SetCamPosition(position);
		camTrans.rotation = rotation;
	}

	// Places the camera and lets it pan back to the player from there
	public void SnapCam(Vector3 position, Quaternion rotation)
	{
		SetCamLocation(position, rotation);
		bCamMotion = true;
	}

	// The reference becomes the camera's default view
	public void SetEverything(Transform reference)
	{
		vDefaultPos = reference.position;
		qDefaultRot = reference.rotation;
		SetCamLocation(vDefaultPos, qDefaultRot);
	}

	public Vector3 GetCamPosition()
	{
		return camTrans.position;
	}

	public Transform GetCamTransform()
	{
		return camTrans;
	}

	public void ShakeCamera()
	{
		fShake = shakeTime;
	}
	#endregion Positions

	#region Resets
	// The main menu scene was loaded
	public void Reset()
	{
		StopCoroutine("PlayCutscene");
		bCutscene = false;
		bCamMotion = false;
		player = null;
		fShake = 0f;
		vShake = Vector3.zero;
		bExtraLevel = false;
		SetExtraCam(false);
		SetAudioListener(true);
	}

	// Default view, nothing kept from the game
	public void MainMenuReset()
	{
		bCamMotion = false;
		bSavedPos = false;
		bCheckpointLock = false;
		SetCamLocation(vDefaultPos, qDefaultRot);
	}
	#endregion Resets

	#region Cutscene
	public void ActivateCutscene(SceneSequence[] cutscene)
	{
		StopCoroutine("PlayCutscene");
		StartCoroutine("PlayCutscene", cutscene);
	}

	// Each shot puts the camera at its location, shows its subtitles and plays its voice and
	// music for its length.
	IEnumerator PlayCutscene(SceneSequence[] cutscene)
	{
		bCutscene = true;
		GameMaster.gMaster.CutsceneActive();

		for (int i = 0; i < cutscene.Length; i++)
		{
			SetCamPosition(cutscene[i].camLocation);
			if (cutscene[i].textGUI != null)
			{
				cutscene[i].textGUI.text = cutscene[i].subTitles;
				cutscene[i].textGUI.enabled = true;
			}
			if (cutscene[i].voice != null && aSource != null)
			{
				aSource.PlayOneShot(cutscene[i].voice, GameMaster.gMaster.sfxVol);
			}
			if (cutscene[i].music != null)
			{
				GameMaster.gMaster.SwapMusic(cutscene[i].music);
			}

			yield return new WaitForSeconds(cutscene[i].seqLength);

			if (cutscene[i].textGUI != null)
			{
				cutscene[i].textGUI.enabled = false;
			}
		}

		bCutscene = false;
		GameMaster.gMaster.CutsceneDone();
	}

	public bool CutsceneStat()
	{
		return bCutscene;
	}
	#endregion Cutscene

	#region Camera_Components
	// The extra camera is on in levels that use it, except while paused
	public void EnableExtraCam()
	{
		if (bExtraLevel)
		{
			SetExtraCam(true);
		}
	}

	public void DisableExtraCam()
	{
		SetExtraCam(false);
	}

	// On whatever the level says
	public void ForceExtraCam()
	{
		SetExtraCam(true);
	}

	public bool IsExtraCamEnabled()
	{
		return bExtraCam;
	}

	void SetExtraCam(bool state)
	{
		bExtraCam = state;
		if (extraCam != null)
		{
			extraCam.enabled = state;
		}
	}

	public void EnableAO()
	{
		if (ambientOcclusion != null)
		{
			ambientOcclusion.enabled = true;
		}
	}

	public void DisableAO()
	{
		if (ambientOcclusion != null)
		{
			ambientOcclusion.enabled = false;
		}
	}

	// Cinematics with their own listener turn the camera's off
	public void SetAudioListener(bool state)
	{
		if (aListener != null)
		{
			aListener.enabled = state;
		}
	}

	// Brightness runs 0 to 10; it sets the ambient light only
	public void SetBrightness(float value)
	{
		RenderSettings.ambientLight = new Color(value * 0.1f, value * 0.1f, value * 0.1f);
	}
	#endregion Camera_Components
}
