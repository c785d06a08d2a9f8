using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/* Handles boss fight and world level interaction for all boss levels */
public class Mzeendia : MonoBehaviour {

	public AudioClip victoryMusic;
	public Transform trigger; // turn on when complete with all boss levels
	public bool bEndGame; // this is for the ending scene for beating all bosses on any level
	public Transform target; // for ending scene
	
	public GameObject sign;
	public Transform headBone; // head bone for head looking at enemy
	public float xConstraint, yConstraint; // for looking towards enemy
	public bool bWorld; // world level that has special bosses at end of level
	public AudioClip[] sfx;
	public float speechDelay;
	public GameObject speech;
	public Transform[] magicLocs; // where to decorate the magic circle
	public LightActivator activator;

	public Animator anim;
	public GameObject transEffect; // for elder transformation effect
	private AnimatorStateInfo nextStateInfo;
	private AudioSource aSource;
	private Dialogue dialogue;
	private bool bEnable;
	private Transform player; // player transform to follow

	private bool bHeadRotActive;
	private bool bRotHead; // to stop head rotation during animation

	public float zLook = -2.0f; // increases depth for bosses behind fog, need to change if they go out different direction
	private bool bLookInRange; // to check if player is within trigger

	public SkinnedMeshRenderer bossSkin;
	public Transform[] crowns; // active depening on elder attunment
	public Material[] elderMat; // elder transform materials
	public bool bMaji, bMwiba, bUpepo, bUlizini, bTransform, bPoison, bLookat; 

	/* Animation Bool States */
	private bool bSwitchAnim;
	private bool bIdle, bMoving, bDamage, bRun, bAngry, bConfuse, bHover, bHover2, bTurn, bActivate, bFall, bBlast, bPortalIn, bPowerBlast;

	/* End Scene Effects */
	public ParticleSystem[] psEffects; // from leaf to sun on drop
	private Transform localTrans; // for visual facing direction

	void Start () {

		localTrans = transform;

		if (bEndGame) {
			Transformation();
		} else {

			// Look at player, look towards enemy player when enable
			if (!(player = GameMaster.gMaster.GetPlayerTransform())) { // if not found
				// Head rotation stays off until a player transform exists, since LateUpdate reads
				// player.position.
				StartCoroutine("FindPlayer"); // keep trying until found
			} else { // player exists, set to active
				bHeadRotActive = true; // you can activate the head rotation 
			}
			
			aSource = GetComponent<AudioSource>();
			
			Transformation();
			
			SetBehaviour();
		}


	}

	IEnumerator FindPlayer() {
		while (GameMaster.gMaster.GetPlayerTransform() == null) { // while not found
			yield return new WaitForEndOfFrame(); // waits until the condition == true
		}
		
		player = GameMaster.gMaster.GetPlayerTransform();
		bHeadRotActive = true;
	}

	// world levels are special, if you complete mwiba, mwiba has upepo behavior
	void SetBehaviour() {

		if (bWorld) {
			bPoison = false;

            // bHover keeps WorldLevel running AnimationHandler until the hover state is reached,
            // which ends its first loop.
            bHover = true;
            bSwitchAnim = true;

            // check if world complete, activate correct boss
            if (GameMaster.gMaster.gameSave.gameInfo[16].bComplete && bMaji)
            {
                Transformation();

            } else if (GameMaster.gMaster.gameSave.gameInfo[26].bComplete && bMwiba)
            {
                Transformation();

            } else if (GameMaster.gMaster.gameSave.gameInfo[35].bComplete && bUpepo)
            {
                Transformation();

            } else if (GameMaster.gMaster.gameSave.gameInfo[45].bComplete && bUlizini)
            {
                Transformation();
            } else {
				trigger.gameObject.SetActive(false);// deactivate game end trigger
				bossSkin.enabled = false; // hide if you haven't beaten the correct world
				for (int i = 0; i < crowns.Length; i++) { // hide all crowns
					crowns[i].gameObject.SetActive(false);
				}
			}

			StartCoroutine("WorldLevel");

		} else {
			StopCoroutine("Normal");
			StartCoroutine("Normal");
		}

	}
	
	/// <summary>
	/// OnEnable runs before Start, and Start restarts Normal through SetBehaviour, so a non-world
	/// boss runs one Normal loop.
	/// </summary>
	void OnEnable() {
		if (!bWorld) {
			StartCoroutine("Normal");
		}
	}
	
	void OnTriggerEnter(Collider collider) {
		if (collider.CompareTag("Player")) { // was within trigger
			bLookInRange = true;
		}
	}
	
	void OnTriggerExit(Collider collider) { // player left trigger
		if (collider.CompareTag("Player")) {
			bLookInRange = false;
		}
	}
	
	void LateUpdate() { // overrides animations
		
		// look at player, has constraints to you can't turn head all the way around
		if (bHeadRotActive && bRotHead && bLookInRange) { // check if player is within trigger range for head look
			// The look point is clamped to a box of plus or minus xConstraint and yConstraint
			// around the boss, with depth fixed at zLook. For example, with xConstraint 3 and the
			// boss at x 10, a player at x 20 is looked at as if standing at x 13.
			Vector3 lookPos = new Vector3(Mathf.Clamp(player.position.x, localTrans.position.x - xConstraint, localTrans.position.x + xConstraint), Mathf.Clamp(player.position.y, localTrans.position.y - yConstraint, localTrans.position.y + yConstraint), zLook);
			
			// The direction is scaled by deltaTime before FromToRotation, which only uses the
			// direction, so the scaling does not slow the turn; the head snaps to the target each
			// frame.
			Vector3 lookRot = Quaternion.FromToRotation(-Vector3.forward, Vector3.Normalize(lookPos - headBone.position) * Time.deltaTime * 2).eulerAngles;
			// Roll is zeroed so the head only yaws and pitches.
			lookRot.z = 0;
			
			headBone.rotation = Quaternion.Euler(lookRot);
		}
		
	}

	// rainbowing
	IEnumerator Cure() {

		bossSkin.gameObject.layer = 0; // make friendly

		// Normal keeps AnimationHandler and LookAt running through the cure, since the world-level
		// loop may already have ended.
		StartCoroutine("Normal");
		yield return new WaitForSeconds(1);
		// sfx needs at least one clip, and aSource is only set in Start when bEndGame is false.
		aSource.PlayOneShot(sfx[0], aSource.volume * GameMaster.gMaster.sfxVol);
		GameMaster.gMaster.ForceExtraCam();
		Instantiate(transEffect, localTrans.position + new Vector3(0, 1.5f, 0), Quaternion.Euler(new Vector3(90, 0, 0)));
		yield return new WaitForSeconds(1);

		Transformation();
		bHover = true;
		// Transformation here uses bPoison, which UnPoison cleared, so the clean elder material
		// replaces the poisoned one.
		bSwitchAnim = true; // force animation to starvelling
		GameMaster.gMaster.ShakeCamera();

		yield return new WaitForSeconds(3);
		bLookat = false; // don't look at player
		bBlast = true;
		bSwitchAnim = true;
		GameMaster.gMaster.ShakeCamera();

		yield return new WaitForSeconds(2);
		bLookat = true; // look at player now
		bHover = true;
		bSwitchAnim = true;
		GameMaster.gMaster.ShakeCamera();

		GameMaster.gMaster.SwapMusic(victoryMusic);
		yield return new WaitForSeconds(2);

		GameMaster.gMaster.DisableExtraCam();

		StartCoroutine("ActivateSequence");
	}

	// light up the attunement circle
	IEnumerator ActivateSequence() {

        dialogue = Instantiate(speech, new Vector3(0.5f, 0.5f, 0), Quaternion.Euler(Vector3.zero)).GetComponent<Dialogue>(); // wait until dialogue finish
        // The speech prefab must carry a Dialogue; the sequence waits until it stops speaking.
        while (dialogue.bSpeaking) {
            yield return new WaitForEndOfFrame();
        }

        bSwitchAnim = true;
        bActivate = true;
		// This short wait lets the Activate animation begin before the activator appears.
		yield return new WaitForSeconds(0.75f);

        LightActivator la = Instantiate(activator, localTrans.position, Quaternion.identity);
        la.AssignTargets(magicLocs);
        if (sign != null) { // set custom activator sign, if world level needs it
            la.sign = sign;
        }
        // Only the first true elder flag sets a color; with none set the activator keeps its own
        // color.
        if (bMaji) { // set activator attunement color emitters
            la.SetColor(Color.cyan);
        } else if (bMwiba) {
            la.SetColor(new Color(1, 0.37f, 0, 1));
        } else if (bUpepo) {
            la.SetColor(Color.green);
        } else if (bUlizini) {
            la.SetColor(Color.yellow);
        }
        la.gameObject.SetActive(true);

        bSwitchAnim = true;
        bHover = true;
		bRotHead = true;
		bHeadRotActive = true;
	}

	// elder enemy
	IEnumerator WorldLevel() {

		bRotHead = true;
		// This loop ends when AnimationHandler clears bHover after the Hover state is entered.
		while (bHover) { // for cure transition
			yield return new WaitForEndOfFrame();
			AnimationHandler();
		}

		// bEnable is false unless Enable was called, so without it this loop ends at once.
		while (bEnable) {
			LookAt();
			yield return new WaitForEndOfFrame();
		}
	}

	// normal boss fight
	IEnumerator Normal() {
		
		while (true) {
			
			if (bSwitchAnim) {
				AnimationHandler();
			}
			
			if (bLookat) {
				LookAt();
			}

			yield return new WaitForEndOfFrame();
		}
	}

	// external calls for boss fight
	public void Disable() {
		bEnable = false;
	}
	
	public void Enable() {
		bEnable = true;
		// Each call starts one more WorldLevel coroutine; repeated calls run several side by side.
		StartCoroutine("WorldLevel"); // was just toggled for normal boss fight
	}

	// deactivate all but the correct crown: use number
	void Crown(int number) {
		// Clamping keeps the index within the four crowns, so crowns needs at least four entries.
		number = Mathf.Clamp(number, 0, 3);

		foreach (Transform t in crowns) {
			t.gameObject.SetActive(false);
		}

		crowns[number].gameObject.SetActive(true);
	}

	// set elder attunement behavior for final boss, animation is handled by animator nodes
	// best if called in the beginning of Start()
	public void Transformation() {
		
		// only activate attunement transformation for sub worlds
		// set materials for poisoned versus environment version
		
		if (bMaji) {
			
			Crown(0);
			
			// elderMat needs five entries; index 4 is the poisoned skin shared by all four elders,
			// and 0 to 3 match Maji, Mwiba, Upepo and Ulizini.
			if (!bPoison) {
				bossSkin.material = elderMat[0];
			} else{
				bossSkin.material = elderMat[4];
			}
			
		} else if (bMwiba) {
			
			Crown(1);
			
			if (!bPoison) {
				bossSkin.material = elderMat[1];
			} else {
				bossSkin.material = elderMat[4];
			}
			
		} else if (bUpepo) {
			
			Crown(2);
			
			if (!bPoison) {
				bossSkin.material = elderMat[2];
			} else {
				bossSkin.material = elderMat[4];
			}
			
		} else if (bUlizini) {
			
			Crown(3);
			
			if (!bPoison) {
				bossSkin.material = elderMat[3];
			} else {
				bossSkin.material = elderMat[4];
			}
		}
	}
	
	// monster animation control
	void AnimationHandler () {
		
		// The animator's next state is what tells whether a requested transition has begun; the
		// request flag is kept and re-sent each frame until that state appears, then every
		// animator bool is cleared so the transition cannot fire again.
		nextStateInfo = anim.GetNextAnimatorStateInfo (0);
		
		// make sure cross state does not lock animation, only reset if animation exist
		if (bPowerBlast) {
			// reset to turn off start state for idle
			if (nextStateInfo.IsName("PowerBlast")) {
				bSwitchAnim = false;
				bPowerBlast = false;
				ResetAnimation();
			} else {
				ResetAnimation();
				anim.SetBool("bPowerBlast", true);
			}

		} else if (bBlast) {
			// reset to turn off start state for idle
			if (nextStateInfo.IsName("Blast")) {
				bSwitchAnim = false;
				bBlast = false;
				ResetAnimation();
			} else {
				ResetAnimation();
				anim.SetBool("bBlast", true);
			}
			


		} else if (bIdle) {
			// reset to turn off start state for idle
			if (nextStateInfo.IsName("Idle")) {
				bSwitchAnim = false;
				bIdle = false;
				ResetAnimation();
			} else {
				ResetAnimation();
				anim.SetBool("bIdle", true);
			}
		} else if (bMoving) {
			
			if (nextStateInfo.IsName("Moving")) {
				bSwitchAnim = false;
				bMoving = false;
				ResetAnimation();
			} else {
				ResetAnimation();
				anim.SetBool("bMoving", true);
			}
			
		} else if (bDamage) {
			
			if (nextStateInfo.IsName("Damage")) {
				bSwitchAnim = false;
				bDamage = false;
				ResetAnimation();
			} else {
				ResetAnimation();
				anim.SetBool("bDamage", true);
			}
			
		} else if (bRun) {
			
			if (nextStateInfo.IsName("Run")) {
				bSwitchAnim = false;
				bRun = false;
				ResetAnimation();
			} else {
				ResetAnimation();
				anim.SetBool("bRun", true);
			}
			
		} else if (bAngry) {
			
			if (nextStateInfo.IsName("Angry")) {
				bSwitchAnim = false;
				bAngry = false;
				ResetAnimation();
			} else {
				ResetAnimation();
				anim.SetBool("bAngry", true);
			}

		} else if (bConfuse) {
			
			if (nextStateInfo.IsName("Confuse")) {
				bSwitchAnim = false;
				bConfuse = false;
				ResetAnimation();
			} else {
				ResetAnimation();
				anim.SetBool("bConfuse", true);
			}

		} else if (bHover) {
			
			if (nextStateInfo.IsName("Hover")) {
				bSwitchAnim = false;
				bHover = false;
				ResetAnimation();
			} else {
				ResetAnimation();
				anim.SetBool("bHover", true);
			}
			
		} else if (bHover2) {
			
			if (nextStateInfo.IsName("Hover2")) {
				bSwitchAnim = false;
				bHover2 = false;
				ResetAnimation();
			} else {
				ResetAnimation();
				anim.SetBool("bHover2", true);
			}
			
		} else if (bTurn) {
			
			if (nextStateInfo.IsName("Turn")) {
				bSwitchAnim = false;
				bTurn = false;
				ResetAnimation();
			} else {
				ResetAnimation();
				anim.SetBool("bTurn", true);
			}
			
		} else if (bActivate) {
			
			if (nextStateInfo.IsName("Activate")) {
				bSwitchAnim = false;
				bActivate = false;
				ResetAnimation();
			} else {
				ResetAnimation();
				anim.SetBool("bActivate", true);
			}
			
		} else if (bFall) {
			
			if (nextStateInfo.IsName("Fall")) {
				bSwitchAnim = false;
				bFall = false;
				ResetAnimation();
			} else {
				ResetAnimation();
				anim.SetBool("bFall", true);
			}
			
		} 
	}
	
	// turn off all animations to reduce animation overlap
	void ResetAnimation () {
		anim.SetBool("bIdle", false);
		anim.SetBool("bMoving", false);
		anim.SetBool("bDamage", false);
		anim.SetBool("bRun", false);
		anim.SetBool("bAngry", false);
		anim.SetBool("bConfuse", false);
		anim.SetBool("bHover", false);
		anim.SetBool("bHover2", false);
		anim.SetBool("bTurn", false);
		anim.SetBool("bActivate", false);
		anim.SetBool("bFall", false);
		anim.SetBool("bBlast", false);
		anim.SetBool("bPowerBlast", false);
	}
	
	// world level attunement transition
	public void UnPoison() {
        bPoison = false;
        bTransform = true;
		bLookat = true;
		StartCoroutine("Cure");
	}
	
	// for respawn boss level
	public void Reset() {
		// All coroutines stop first, so a half-played cure or activation cannot go on after the
		// respawn.
		StopAllCoroutines();
		bTransform = false;
		bLookat = false;
		// Poison is restored before Transformation so the poisoned material comes back.
		bPoison = true;
		Transformation(); // reset to default material and crown head piece
		SetBehaviour();
	}
	
	void LookAt() {
		
		// default backwards
		if (CharAttrib.cAttrib != null && localTrans != null) {
			if (CharAttrib.cAttrib.transform.position.x > localTrans.position.x ) { // player greater x position, face right, else face left
				
				// Distance is clamped to 0 to 5 and scaled by 0.2 into 0 to 1. With the player to
				// the right, the target yaw goes from 90 when level with the boss down to 0 at 5
				// units or more; at 2.5 units it is 45.
				float dist = Mathf.Clamp(Mathf.Abs(CharAttrib.cAttrib.transform.position.x - localTrans.position.x), 0, 5.0f) * 0.2f; // 1.0f == full distance
				// Lerp on euler y can take the long way round when the current angle wraps past
				// 360, because eulerAngles stays within 0 to 360.
				localTrans.rotation = Quaternion.Euler(0, Mathf.Lerp(localTrans.rotation.eulerAngles.y, Mathf.Abs(90 * dist - 90), Time.deltaTime * 5), 0);
				
			} else {
				
				float dist = Mathf.Clamp(Mathf.Abs(CharAttrib.cAttrib.transform.position.x - localTrans.position.x), 0, 5.0f) * 0.2f; // 1.0f == full distance
				// With the player to the left, the target yaw goes from 90 up to 180 at 5 units or
				// more, so the boss faces forward when the player is close and turns sideways as
				// the player moves away.
				localTrans.rotation = Quaternion.Euler(0, Mathf.Lerp(localTrans.rotation.eulerAngles.y, 90 * dist + 90, Time.deltaTime * 5), 0);
			}
		}
	}
	
	
	// animation based methods
	public void Run() {
		bRun = true;
		bSwitchAnim = true;
	}
	public void Confuse () {
		bConfuse = true;
		bSwitchAnim = true;
	}
	public void Hover() {
		bHover = true;
		bSwitchAnim = true;
	}
	public void Angry() {
		bAngry = true;
		bSwitchAnim = true;
	}
	public void Idle() {
		bIdle = true;
		bSwitchAnim = true;
	}
	public void Damage() {
		bDamage = true;
		bSwitchAnim = true;
	}
	public void Turn() {
		bTurn = true;
		bSwitchAnim = true;
	}
	public void Activate() {
		bActivate = true;
		bSwitchAnim = true;
	}
	public void Hover2() {
		bHover2 = true;
		bSwitchAnim = true;
	}
	public void Fall() {
		bFall = true;
		bSwitchAnim = true;
	}
	
	// head movement
	public void Look() {
		bRotHead = true;
	}
	public void DisableLook() {
		bRotHead = false;
	}
	public void SideLook() { // used for passing by attunement activation sequence
		zLook = 0;
	}

	// used during phase 3 transition
	public void PowerAttack() {

		bSwitchAnim = true;
		bPowerBlast = true;

	}
	
	// for ending scene
	IEnumerator PortalIn() {
		while (Vector3.Distance(target.position, localTrans.position) > 0.25f) { // move towards end until close
			// Slerp by a fraction of the remaining distance slows the move down near the end; the
			// loop stops within 0.25 units of target.
			localTrans.position = Vector3.Slerp(localTrans.position, target.position, Time.deltaTime * 1.5f);
			localTrans.localScale = Vector3.Lerp(localTrans.localScale, new Vector3(2.5f, 2.5f, 2.5f), Time.deltaTime * 4);
			yield return new WaitForEndOfFrame();
		}
		// Clearing this lets EndGame stop waiting.
		bPortalIn = false;
	}
	
	IEnumerator EndGame() {
		bPortalIn = true;
		StartCoroutine("PortalIn");
		
		while (bPortalIn) { // wait until finish
			yield return new WaitForEndOfFrame();
		}
	}
	
	public void EnterScene() {
		bPortalIn = true;
		StartCoroutine("PortalIn");
	}
	
}
