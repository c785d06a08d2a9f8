/*
 * Trigger zone that swaps GameMaster's camera Y range, and optionally its X range, for its own
 * bounds while the player is inside. Before overriding, enter, or the first stay when bOnStay is
 * set, caches the current range. Exit with bUpdateOnExit writes that cache back. With
 * bDisableOnUpdate, leaving sets bBlocker so later visits change nothing until Reset clears it.
 * Trigger makes the block survive Reset except during a level restart.
 */
using UnityEngine;

public class CameraConstaint : MonoBehaviour {

	public float cameraYPosMax;
	public float cameraYPosMin;

	public float cameraXPosMax;
	public float cameraXPosMin;

	public bool bEnableXConstraint;
	public bool bUpdateOnExit;
	public bool bOnStay = false, bOnStayApplied = false;
	public bool bDisableOnUpdate = false;

	private float cameraYMaxCache, cameraYMinCache;
	private float cameraXMaxCache, cameraXMinCache;
	
	private bool bBlocker = false;
	private bool bPermDisable = false;

	// Use this for initialization
	void Start () {
		// Seeds the Y cache from LevelInfo so an exit before any entry restores the level default;
		// the X cache stays 0 until an entry.
		GameObject lvlInfo = GameObject.FindGameObjectWithTag("LevelInfo");
		LevelInfo lvl = lvlInfo.GetComponent<LevelInfo>();
		
		this.cameraYMaxCache = lvl.iCameraYMax;
		this.cameraYMinCache = lvl.iCameraYMin;
	}
	
	void OnTriggerEnter(Collider collider){
		if (collider.CompareTag("Player")){

			if (bDisableOnUpdate)
			{
				if (!bBlocker)
				{
					cameraYMaxCache = GameMaster.gMaster.GetCamYMax(); 	
					cameraYMinCache = GameMaster.gMaster.GetCamYMin();
					
					cameraXMaxCache = GameMaster.gMaster.GetCamXMax();
					cameraXMinCache = GameMaster.gMaster.GetCamXMin();

					GameMaster.gMaster.SetCamYMax(cameraYPosMax);
					GameMaster.gMaster.SetCamYMin(cameraYPosMin);
					
					// X is overridden only with bEnableXConstraint, but the X cache was still
					// taken and exit restores it either way.
					if (bEnableXConstraint)
					{
						GameMaster.gMaster.SetCamXMax(cameraXPosMax);
						GameMaster.gMaster.SetCamXMin(cameraXPosMin);
					}				
				}
			}
			else{
				cameraYMaxCache = GameMaster.gMaster.GetCamYMax(); 	
				cameraYMinCache = GameMaster.gMaster.GetCamYMin();
				
				cameraXMaxCache = GameMaster.gMaster.GetCamXMax();
				cameraXMinCache = GameMaster.gMaster.GetCamXMin();

				GameMaster.gMaster.SetCamYMax(cameraYPosMax);
				GameMaster.gMaster.SetCamYMin(cameraYPosMin);
				
				if (bEnableXConstraint)
				{
					GameMaster.gMaster.SetCamXMax(cameraXPosMax);
					GameMaster.gMaster.SetCamXMin(cameraXPosMin);
				}					
			}

		}
	}


	/// <summary>
	/// Runs the enter logic once per visit when bOnStay is set. bOnStayApplied is cleared only by
	/// an exit with bUpdateOnExit.
	/// </summary>
	void OnTriggerStay(Collider collider)
	{
		if (bOnStay && !bOnStayApplied)
		{
			if (collider.CompareTag("Player")){

				if (bDisableOnUpdate)
				{
					if (!bBlocker)
					{
						CacheRangeUnlessOwn();

						GameMaster.gMaster.SetCamYMax(cameraYPosMax);
						GameMaster.gMaster.SetCamYMin(cameraYPosMin);
						
						if (bEnableXConstraint)
						{
							GameMaster.gMaster.SetCamXMax(cameraXPosMax);
							GameMaster.gMaster.SetCamXMin(cameraXPosMin);
						}				
					}
				}
				else{
					CacheRangeUnlessOwn();

					GameMaster.gMaster.SetCamYMax(cameraYPosMax);
					GameMaster.gMaster.SetCamYMin(cameraYPosMin);
					
					if (bEnableXConstraint)
					{
						GameMaster.gMaster.SetCamXMax(cameraXPosMax);
						GameMaster.gMaster.SetCamXMin(cameraXPosMin);
					}					
				}	
				
				bOnStayApplied = true;
			}		
		}
	}
	
	// The range is cached only when the camera does not already show the zone's own range (as it
	// does after the enter), so exit restores the earlier one.
	void CacheRangeUnlessOwn()
	{
		if (GameMaster.gMaster.GetCamYMax() != cameraYPosMax || GameMaster.gMaster.GetCamYMin() != cameraYPosMin)
		{
			cameraYMaxCache = GameMaster.gMaster.GetCamYMax();
			cameraYMinCache = GameMaster.gMaster.GetCamYMin();

			cameraXMaxCache = GameMaster.gMaster.GetCamXMax();
			cameraXMinCache = GameMaster.gMaster.GetCamXMin();
		}
	}

	/// <summary>
	/// All four cached bounds are restored, including X when bEnableXConstraint is off. The blocker
	/// is set regardless of bUpdateOnExit.
	/// </summary>
	void OnTriggerExit(Collider collider){
		if (collider.CompareTag("Player") && bUpdateOnExit){
			bOnStayApplied = false;
			
			GameMaster.gMaster.SetCamYMax(cameraYMaxCache);
			GameMaster.gMaster.SetCamYMin(cameraYMinCache);
			
			GameMaster.gMaster.SetCamXMax(cameraXMaxCache);
			GameMaster.gMaster.SetCamXMin(cameraXMinCache);
		}
		
		if (collider.CompareTag("Player") && bDisableOnUpdate)
		{
			bBlocker = true;
		}
		
	}

	/// <summary>
	/// A level restart lifts both flags; otherwise a Trigger block is kept and any other block is
	/// lifted.
	/// </summary>
	public void Reset()
	{
		if (bPermDisable && !GameMaster.gMaster.bLevelRestarting)
		{
			bBlocker = true;
		}
		else if (GameMaster.gMaster.bLevelRestarting)
		{
			bBlocker = false;
			bPermDisable = false;
		}
		else
		{
			bBlocker = false;
		}
	}

	/// <summary>
	/// Takes effect at the next Reset that is not part of a level restart.
	/// </summary>
	public void Trigger()
	{
		bPermDisable = true;
	}




}
