/*
 * While the player is inside, InputHandler polls keys every frame. Jump, with the left trigger
 * held, the portal active and no cutscene, locks input, switches to ball form if needed and starts
 * Move. Move lerps the player to the portal centre and then loads the level named after this
 * object's parent. The run key unlocks the portal once, and exiting stops the polling.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/*
 * ======================================================================================
 * 
 * -	Teleports the player to the next level or hub world when player uses input button
 * 		and portal is active
 *
 * ======================================================================================
 */

public class Teleporter : MonoBehaviour {
	public bool bCrystalRun;
	/// <summary>
	/// Set on activation and never cleared here, so a teleporter can fire only once per load.
	/// </summary>
	bool bActivateBut;
	public Material invisible;
	public Transform portEffect;
	public AudioClip aClip;

	public string levelName;

	//Lerp timer
	public float lerpLength;

	Transform player;
	bool bMoving;
	bool bUnlock;

	//Portal check
	public Portal portal;

	AudioSource aSource;

	void Start()
	{
		aSource = GetComponent<AudioSource>();
		// After Start, bUnlock is true whatever it was before.
		if (!bUnlock) {
			bUnlock = true;
		}
	}

	void OnTriggerEnter(Collider collider)
	{
		if (collider.CompareTag("Player")) {
			GameMaster.gMaster.SetLevelName(levelName);
			player = GameMaster.gMaster.GetPlayerTransform();
			StartCoroutine("InputHandler");
		}
	}

	void OnTriggerExit(Collider collider)
	{
		if (collider.CompareTag("Player")) {
			StopCoroutine("InputHandler");
		}
	}

	IEnumerator Move()
	{
		float increment = 0f;

		aSource.PlayOneShot(aClip, aSource.volume * GameMaster.gMaster.sfxVol);

		portEffect.position = new Vector3(transform.position.x, transform.position.y, transform.position.z - 1);
		portEffect.gameObject.SetActive(true);

		while (bMoving)
		{
			// increment grows by deltaTime and is capped at lerpLength, then used as the lerp
			// fraction. With lerpLength 0.5, each frame closes at most half the gap; values of 1
			// or more snap the player to the centre.
			increment = Mathf.Clamp(increment + Time.deltaTime, 0f, lerpLength);
			player.position = Vector3.Lerp(player.position, transform.position, increment);

			if (Vector3.Distance(player.position, transform.position) < .1f)
			{
				// Only x and y are taken from the portal; z keeps the music index from
				// SwitchMusic.
				GameMaster.gMaster.vWorldLevelPOS = new Vector3(transform.position.x, transform.position.y, GameMaster.gMaster.vWorldLevelPOS.z);
				bMoving = false;
			}
			yield return new WaitForEndOfFrame();
		}
		CharAttrib.cAttrib.HideMiniBall(invisible);
		yield return new WaitForSeconds(.25f);
		if (bCrystalRun) {
			GameMaster.gMaster.bCrystalRun = true;
		}
		GameMaster.gMaster.SwitchInputOnLevelLoad(0);
		// The scene loaded comes from the parent's name, not from levelName.
		GameMaster.gMaster.AsyncLoadLevel(transform.parent.name, true);
	}

	IEnumerator InputHandler()
	{
		while (true)
		{
			if (Input.GetKey(GameMaster.gMaster.kcJump2) || Input.GetKey(GameMaster.gMaster.kcJump))
            {
				if(GameMaster.gMaster.bLeftTrigger && !bActivateBut && portal.GetStat() && !GameMaster.gMaster.CutsceneStat())
                {
					GameMaster.gMaster.DeactivateInput();

					//Activation control flags
					bActivateBut = true;
					bMoving = true;

					GameMaster.gMaster.DisableMovement();
					GameMaster.gMaster.SetBallVolumeState(true);
					GameMaster.gMaster.SetCMotionTunnel(true);
					if (!CharAttrib.cAttrib.AltControllerIsOn())
					{
						CharAttrib.cAttrib.SetFormSilent((int)CharState.ALTFORM.BALL);
						CharAttrib.cAttrib.SwitchForm();
					}

					//reflect level name
					GameMaster.gMaster.SetLevelName(levelName);

					//move player towards the center of portal
					StartCoroutine("Move");

					//hide level name
					GameMaster.gMaster.HideLevelName();
				}
			}
			if(Input.GetKey(GameMaster.gMaster.kcRun)|| Input.GetKey(GameMaster.gMaster.kcRun2))
            {
				// Cleared so that holding run calls UnlockPortal only once.
				if (bUnlock) {
					bUnlock = false;
					portal.UnlockPortal();
				}
            }
			yield return new WaitForEndOfFrame();
		}
	}
}
