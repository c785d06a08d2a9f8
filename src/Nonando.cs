/*
 * Runs a three-phase boss fight using coroutines for timing and Update for per-frame movement and
 * facing. Initiate starts Staging, which drifts the boss to locations[1]; DelayToPhase1 then
 * starts Phase1. Each phase loop aims a charge at a raycast point behind the player, and the
 * charge is carried out by Update moving the boss while bActive is set. When the charge hits a
 * "Solid" trigger, DelayVulnerability clears bAttacking, and a player contact during that window
 * lowers iHealth and switches the phase flags. DamageInflicted, MoveToNextPhase and WaitOnPlayer
 * then move the boss to the next arena point and start the next loop, and Reset stops every
 * coroutine and restores the starting state.
 */
using UnityEngine;
using System.Collections;

public class Nonando : Enemy {
    public GameObject damageImpact;
    public GameObject cameraConstraint;
    public GameObject cameraConstraint2;
    public AudioClip[] sfx;
    public Mzeendia mzee;
    public ShatterCrystals sCrystals;
    public Transform miniBodyTrans;
    public Animator miniBody;
    public Animator anim;
    public SkinnedMeshRenderer boss;
    public SkinnedMeshRenderer mzeeSkin;
    public MeshRenderer crown;
    public GameObject bridgePulse;
    public SphereCollider sCollider;
    public ProjectileSpawner[] spikeSpawners;
    /// <summary>
    /// Indices in use: 0 is the start, 1 is the staging stop, 2 to 4 are the phase travel points
    /// and 3 and 4 double as spike-attack spots. The array therefore needs at least five entries.
    /// </summary>
    public Transform[] locations;
    public float speed;
    public float attackSpeed;
    public Animation phase1Door;
    public Animation phase2Door;
    /// <summary>
    /// Shared destination: staging, the phase loops and the damage flow write it, and Update, Move
    /// and DeathScene read it every frame.
    /// </summary>
    Vector3 targetLoc;
    Transform localTrans;
    public bool bStaging;
    public bool bPhase1;
    public bool bPhase2;
    public bool bPhase3;
    public GameObject targetParticle;
    public BoxCollider phase2CamConst;
    public BoxCollider phase3CamConst;

    /// <summary>
    /// Only its parity is used: an odd value selects the spike branch and an even value selects a
    /// charge in Phase2 and Phase3.
    /// </summary>
    int attackCounter;
    /// <summary>
    /// True for most of each attack loop. It blocks the player from damaging the boss, and it is
    /// also required before a "Solid" hit opens vulnerability.
    /// </summary>
    bool bAttacking;
    /// <summary>
    /// True for the 0.5 s push window, which stops a second contact from counting as another hit.
    /// </summary>
    bool bPushing;
    Rigidbody localRig;
    /// <summary>
    /// When set (outside staging), Update lerps the boss toward targetLoc as a charge. A "Solid"
    /// hit only counts while it is set.
    /// </summary>
    bool bActive;
    /// <summary>
    /// When false and not travelling, Update turns the boss toward the player; when true, the
    /// current rotation is held while a charge is aimed.
    /// </summary>
    bool bFocus;
    Color primaryOrig;
    Color secondaryOrig;
    Material bossMat;
    /// <summary>
    /// Travel mode, used between phases and during spike rounds: movement runs at half speed and
    /// stops within 0.25 units.
    /// </summary>
    public bool bMoving;
    int movingPhaseIndex;
    /// <summary>
    /// Distance at which WaitOnPlayer starts the next phase: 23 after Reset, and 22 once phase 2 is
    /// hit.
    /// </summary>
    float searchDistance;

    /// <summary>
    /// The bAnim fields below are pending animation requests. AnimationHandler serves them in a
    /// fixed priority order.
    /// </summary>
    AnimatorStateInfo animInfo;
    bool bAnimAttack;
    bool bAnimIdle;
    bool bAnimEntrance;
    bool bAnimDamage;
    bool bAnimMoving;
    bool bAnimVulnerable;
    bool bAnimSpike;
    bool bAnimExitTurn;

    AudioSource aSource;

    /// <summary>
    /// Reset at the end sets health, position and the phase flags again, so the values assigned
    /// here only matter before that call.
    /// </summary>
    public override void Start() {
        aSource = GetComponent<AudioSource>();
        bMoving = false;
        bossMat = boss.material;
        primaryOrig = bossMat.GetColor("_PrimColor");
        secondaryOrig = bossMat.GetColor("_SecColor");
        iHealth = 3;
        bActive = false;
        bFocus = false;
        localRig = transform.GetComponent<Rigidbody>();
        localTrans = transform;
        localTrans.position = locations[0].position;
        Reset();
    }

    /// <summary>
    /// sCollider is a trigger (set in Reset), so every contact with the boss arrives here.
    /// </summary>
    void OnTriggerEnter(Collider collider) {
        if (collider.CompareTag("Solid")) {
            // A wall reached during an active charge shakes the camera and opens the vulnerable
            // window.
            if (bAttacking && bActive) {
                aSource.PlayOneShot(sfx[0], aSource.volume * GameMaster.gMaster.sfxVol);
                GameMaster.gMaster.ShakeCamera();
                StartCoroutine("DelayVulnerability");
            }
        }
        if (collider.CompareTag("Player")) {
            // A contact counts as a hit only outside a charge and a push. Any other contact costs
            // the player one health.
            if (!bAttacking && !bPushing && CharAttrib.cAttrib.AltControllerIsOn()) {
                if (bPhase1) {
                    CharAttrib.cAttrib.BossRumble();
                    Instantiate(damageImpact, GameMaster.gMaster.GetPlayerTransform().position, Quaternion.identity);
                    // Starts the move to locations[2]. DamageInflicted then sees iHealth 2 and
                    // runs MoveToNextPhase, which continues on to index 3.
                    movingPhaseIndex = 2;
                    targetLoc = locations[movingPhaseIndex].position;
                    bMoving = true;
                    bAnimDamage = true;
                    bAttacking = false;
                    StartCoroutine("AnimationSwitcher");
                    StartCoroutine("DamageInflicted");
                    bActive = false;

                    // Clearing bPhase1 ends Phase1's loop at its next check of the flag.
                    bPhase1 = false;
                    bPhase2 = true;
                    bPhase3 = false;
                    iHealth = 2;
                } else if (bPhase2) {
                    CharAttrib.cAttrib.BossRumble();
                    Instantiate(damageImpact, GameMaster.gMaster.GetPlayerTransform().position, Quaternion.identity);
                    // Index 3 is the travel point, and MoveToNextPhase later advances it to 4.
                    movingPhaseIndex = 3;
                    targetLoc = locations[movingPhaseIndex].position;
                    bMoving = true;
                    searchDistance = 22f;
                    bAnimDamage = true;
                    bAttacking = false;
                    StartCoroutine("AnimationSwitcher");
                    StartCoroutine("DamageInflicted");
                    bActive = false;

                    bPhase1 = false;
                    bPhase2 = false;
                    bPhase3 = true;
                    iHealth = 1;
                } else if (bPhase3) {
                    CharAttrib.cAttrib.BossRumble();
                    Instantiate(damageImpact, GameMaster.gMaster.GetPlayerTransform().position, Quaternion.identity);
                    bAnimDamage = true;
                    bAttacking = false;
                    StartCoroutine("AnimationSwitcher");
                    StartCoroutine("DamageInflicted");

                    bPhase3 = false;
                    iHealth = 0;

                    aSource.PlayOneShot(sfx[1], aSource.volume * GameMaster.gMaster.sfxVol);
                    bridgePulse.SetActive(true);
                    sCrystals.Phase3();
                    StartCoroutine("DeathScene");
                    cameraConstraint2.SetActive(false);
                    cameraConstraint.SetActive(true);
                }
                // Runs after whichever branch above was taken, including when no phase flag is
                // set.
                bPushing = true;
                StartCoroutine("PushAway");
            } else {
                // Once the boss is at zero health, contacts no longer hurt the player.
                if (iHealth != 0)
                    CharAttrib.cAttrib.UpdateHealth(-1);
            }            
        }
    }

    /// <summary>
    /// Polls targetLoc every frame, so it follows the later retarget made by DamageInflicted.
    /// </summary>
    IEnumerator DeathScene() {
        while(Vector3.Distance(localTrans.position, targetLoc) > 0.5f) {
            yield return new WaitForEndOfFrame();
        }
        // Detaches mzee before the boss fades so it keeps its world placement, and zeroes its
        // rotation.
        mzee.gameObject.transform.parent = null;
        mzee.transform.rotation = Quaternion.Euler(Vector3.zero);
        mzee.UnPoison();
        StartCoroutine("FadeToInvisible");
    }

    /// <summary>
    /// Lowers _HeadVis by 1.5 per second until it drops below -2, then disables the renderer.
    /// Starting from 0, this takes about 1.33 s.
    /// </summary>
    IEnumerator FadeToInvisible() {
        while(bossMat.GetFloat("_HeadVis") > -2f) {
            bossMat.SetFloat("_HeadVis", bossMat.GetFloat("_HeadVis") - Time.deltaTime * 1.5f);
            yield return new WaitForEndOfFrame();
        }
        boss.enabled = false;
    }

    /// <summary>
    /// Fires every spawner in array order within the same frame.
    /// </summary>
    void SpikeAttack() {
        for(int i = 0; i < spikeSpawners.Length; i++) {
            spikeSpawners[i].Spawn();
        }
    }

    public override void Reset() {
        // Stopping all coroutines first keeps a running phase loop or fade from writing state over
        // the values set below.
        StopAllCoroutines();
        ResetAnim();
        cameraConstraint.SetActive(false);
        cameraConstraint2.SetActive(true);
        boss.enabled = true;
        StopAllCoroutines();
        searchDistance = 23f;
        bridgePulse.SetActive(false);
        // Puts the camera constraints and both doors back to their phase-1 layout.
        phase2CamConst.enabled = true;
        phase3CamConst.enabled = false;
        phase1Door.Play("PhaseDoorClose");
        phase2Door.Play("PhaseDoorClose");
        iHealth = 3;
        bActive = false;
        bPhase1 = false;
        bPhase2 = false;
        bPhase3 = false;
        bFocus = true;
        bMoving = false;
        bStaging = false;
        bAttacking = false;
        bPushing = false;
        // movingPhaseIndex and attackCounter are left as they are because each is reassigned
        // before use: on the phase-1 hit and at the start of Phase2 and Phase3.
        localRig.isKinematic = true;
        sCollider.isTrigger = true;
        localTrans.rotation = Quaternion.Euler(Vector3.zero);
        localTrans.position = locations[0].position;
        // -0.5 is the same value ShowBoss stops at.
        bossMat.SetFloat("_HeadVis", -0.5f);
        sCrystals.Reset();
        boss.enabled = true;
    }

    /// <summary>
    /// The first call raises the animator bool. The later calls, one and two frames on, see the
    /// transition in the next-state info, clear the bool and drop the request flag. If no
    /// transition has started by the third call, the request stays pending for the next switcher.
    /// </summary>
    IEnumerator AnimationSwitcher() {
        AnimationHandler();
        yield return new WaitForEndOfFrame();
        AnimationHandler();
        yield return new WaitForEndOfFrame();
        AnimationHandler();
    }

    /// <summary>
    /// The 90 degree y turn stays until HideBoss zeroes miniBodyTrans's local angles.
    /// </summary>
    IEnumerator Staging() {
        miniBodyTrans.localEulerAngles = new Vector3(0, 90, 0);
        aSource.Play();
        while(bStaging) {
            // Update does not move the boss while bStaging is set, so this Move is the only mover.
            // It runs at full speed because bMoving is false.
            if(Vector3.Distance(targetLoc, localTrans.position) < 0.5f) {
                bStaging = false;
                StartCoroutine("DelayToPhase1");
            } else {
                if(bActive)
                    Move();
            }
            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// Phase1 replaces targetLoc at each raycast hit. locations[2] therefore only applies if the
    /// first raycast misses.
    /// </summary>
    IEnumerator DelayToPhase1() {
        yield return new WaitForSeconds(3f);
        bStaging = false;
        bPhase1 = true;
        targetLoc = locations[2].position;
        StartCoroutine("Phase1");
    }

    /// <summary>
    /// Each cycle lasts about 6.25 s: a 2 s wind-up while the boss turns to face the player, a 1.25
    /// s aim with rotation frozen, then a 3 s charge.
    /// </summary>
    IEnumerator Phase1() {
        StartCoroutine("HideBoss");
        while(bPhase1) {
            bAttacking = true;
            bFocus = false;
            bActive = false;
            yield return new WaitForSeconds(2f);

            RaycastHit hit;
            // Casts from the player, along the boss-to-player direction, for up to 15 units to
            // find the surface behind the player. On a miss, the previous targetLoc is reused.
            if(Physics.Raycast(GameMaster.gMaster.GetPlayerTransform().position, Vector3.Normalize(GameMaster.gMaster.GetPlayerTransform().position - localTrans.position), out hit, 15f)) {
                targetLoc = hit.point;
                // The marker sits 0.1 units off the surface and is turned so its forward axis
                // matches the surface normal.
                GameObject targImpact = Instantiate(targetParticle,
                                                   hit.point + 0.1f * hit.normal,
                                                   Quaternion.identity);
                targImpact.transform.rotation = Quaternion.FromToRotation(targImpact.transform.forward, hit.normal);
                targImpact.SetActive(true);
            }
            bFocus = true;
            bAnimAttack = true;
            StartCoroutine("AnimationSwitcher");
            aSource.PlayOneShot(sfx[2], aSource.volume * GameMaster.gMaster.sfxVol);
            yield return new WaitForSeconds(1.25f);
            // From here, Update drives the charge. A wall hit during the 3 s wait clears
            // bAttacking after 0.5 s, and the line setting bAttacking true again ends the window.
            bActive = true;
            yield return new WaitForSeconds(3f);
            StartCoroutine("HideBoss");
            bFocus = false;
            bActive = false;
            bAttacking = true;
        }
    }

    IEnumerator Phase2() {
        // Starting at 1 makes the first round a spike round. Counter 1 gives a spike round and
        // becomes 2; counter 2 waits 2 s and charges, becoming 3.
        attackCounter = 1;
        while(bPhase2) {
            bAttacking = true;
            bFocus = false;
            bActive = false;
            if(attackCounter % 2 == 0) {
                yield return new WaitForSeconds(2f);
            }
            RaycastHit hit;
            // When the count is even but the raycast misses, the else branch runs and increments
            // the counter. The next round is then odd, so two spike rounds come in a row.
            if(Physics.Raycast(GameMaster.gMaster.GetPlayerTransform().position, Vector3.Normalize(GameMaster.gMaster.GetPlayerTransform().position - localTrans.position), out hit, 15f) && attackCounter % 2 == 0) {
                targetLoc = hit.point;
                attackCounter++;
                GameObject targImpact = Instantiate(targetParticle,
                                                   hit.point + 0.1f * hit.normal,
                                                   Quaternion.identity);
                targImpact.transform.rotation = Quaternion.FromToRotation(targImpact.transform.forward, hit.normal);
                targImpact.SetActive(true);
                bFocus = true;
                bAnimAttack = true;
                StartCoroutine("AnimationSwitcher");
                aSource.PlayOneShot(sfx[2], aSource.volume * GameMaster.gMaster.sfxVol);
                // The aim window is 1 s here, shorter than Phase1's 1.25 s.
                yield return new WaitForSeconds(1f);
                bActive = true;
                yield return new WaitForSeconds(2f);
                StartCoroutine("HideBoss");
                bFocus = false;
                bActive = false;
                bAttacking = true;
            } else {
                // Spike rounds travel to locations[3] in bMoving mode while bActive is false, and
                // fire two volleys, each 0.4 s after its animation.
                attackCounter++;
                targetLoc = locations[3].position;
                bMoving = true;
                yield return new WaitForSeconds(1f);
                bAnimSpike = true;
                StartCoroutine("AnimationSwitcher");
                aSource.PlayOneShot(sfx[3], aSource.volume * GameMaster.gMaster.sfxVol);
                yield return new WaitForSeconds(0.4f);
                SpikeAttack();
                yield return new WaitForSeconds(0.4f);
                yield return new WaitForSeconds(1f);
                bAnimSpike = true;
                StartCoroutine("AnimationSwitcher");
                yield return new WaitForSeconds(0.4f);
                aSource.PlayOneShot(sfx[3], aSource.volume * GameMaster.gMaster.sfxVol);
                yield return new WaitForSeconds(0.4f);
                SpikeAttack();
            }
        }
    }

    IEnumerator Phase3() {
        // Same alternation as Phase2, with shorter waits (0.75 s to aim, 0.25 s gaps), four
        // volleys per spike round and locations[4] as the travel point.
        attackCounter = 1;
        while(bPhase3) {
            bAttacking = true;
            bFocus = false;
            bActive = false;
            if(attackCounter % 2 == 0) {
                yield return new WaitForSeconds(2f);
            }
            RaycastHit hit;
            if(Physics.Raycast(GameMaster.gMaster.GetPlayerTransform().position, Vector3.Normalize(GameMaster.gMaster.GetPlayerTransform().position - localTrans.position), out hit, 15f) && attackCounter % 2 == 0) {
                targetLoc = hit.point;
                attackCounter++;
                GameObject targImpact = Instantiate(targetParticle,
                                                   hit.point + 0.1f * hit.normal,
                                                   Quaternion.identity);
                targImpact.transform.rotation = Quaternion.FromToRotation(targImpact.transform.forward, hit.normal);
                targImpact.SetActive(true);
                bFocus = true;
                bAnimAttack = true;
                StartCoroutine("AnimationSwitcher");
                aSource.PlayOneShot(sfx[2], aSource.volume * GameMaster.gMaster.sfxVol);
                yield return new WaitForSeconds(0.75f);
                bActive = true;
                yield return new WaitForSeconds(2f);
                StartCoroutine("HideBoss");
                bFocus = false;
                bActive = false;
                bAttacking = true;
            } else {
                attackCounter++;
                targetLoc = locations[4].position;
                bMoving = true;
                yield return new WaitForSeconds(0.25f);
                bAnimSpike = true;
                StartCoroutine("AnimationSwitcher");
                aSource.PlayOneShot(sfx[3], aSource.volume * GameMaster.gMaster.sfxVol);
                yield return new WaitForSeconds(0.4f);
                SpikeAttack();
                yield return new WaitForSeconds(0.4f);
                yield return new WaitForSeconds(0.25f);
                bAnimSpike = true;
                StartCoroutine("AnimationSwitcher");
                aSource.PlayOneShot(sfx[3], aSource.volume * GameMaster.gMaster.sfxVol);
                yield return new WaitForSeconds(0.4f);
                SpikeAttack();
                yield return new WaitForSeconds(0.4f);
                yield return new WaitForSeconds(0.25f);
                bAnimSpike = true;
                StartCoroutine("AnimationSwitcher");
                aSource.PlayOneShot(sfx[3], aSource.volume * GameMaster.gMaster.sfxVol);
                yield return new WaitForSeconds(0.4f);
                SpikeAttack();
                yield return new WaitForSeconds(0.4f);
                yield return new WaitForSeconds(0.25f);
                bAnimSpike = true;
                StartCoroutine("AnimationSwitcher");
                aSource.PlayOneShot(sfx[3], aSource.volume * GameMaster.gMaster.sfxVol);
                yield return new WaitForSeconds(0.4f);
                SpikeAttack();
                yield return new WaitForSeconds(0.4f);
            }
        }
    }

    /// <summary>
    /// Sets the player's velocity to 250 along the boss-to-player direction on every physics step
    /// until PushTimer clears bPushing 0.5 s later.
    /// </summary>
    IEnumerator PushAway() {
        StartCoroutine("PushTimer");
        while(bPushing) {
            GameMaster.gMaster.GetPlayerTransform().GetComponent<Rigidbody>().velocity =
                Vector3.Normalize(GameMaster.gMaster.GetPlayerTransform().position - localTrans.position) * 250;
            yield return new WaitForFixedUpdate();
        }
    }

    IEnumerator PushTimer() {
        yield return new WaitForSeconds(0.5f);
        bPushing = false;
    }

    /// <summary>
    /// Moves both colours 10 times deltaTime of the way to red each frame until the primary colour
    /// equals red, holds for 0.5 s, then restores the colours cached in Start.
    /// </summary>
    IEnumerator DamageInflicted() {
        aSource.PlayOneShot(sfx[4], aSource.volume * GameMaster.gMaster.sfxVol);
        StartCoroutine("HideBoss");
        while(bossMat.GetColor("_PrimColor") != Color.red) {
            bossMat.SetColor("_PrimColor", Color.Lerp(bossMat.GetColor("_PrimColor"), Color.red, Time.deltaTime * 10));
            bossMat.SetColor("_SecColor", Color.Lerp(bossMat.GetColor("_SecColor"), Color.red, Time.deltaTime * 10));
            yield return new WaitForEndOfFrame();
        }
        yield return new WaitForSeconds(0.5f);
        bossMat.SetColor("_PrimColor", primaryOrig);
        bossMat.SetColor("_SecColor", secondaryOrig);
        
        // Zero health means the death path: the boss travels back to the current phase point while
        // DeathScene waits there.
        if(iHealth != 0)
            StartCoroutine("MoveToNextPhase");
        else {
            targetLoc = locations[movingPhaseIndex].position;
            bMoving = true;
        }
    }

    /// <summary>
    /// Waits until Update clears bMoving on arrival, opens the door for the phase just entered,
    /// then moves on to the next point. After the first hit the boss goes to locations[2] and then
    /// 3; after the second, to 3 and then 4.
    /// </summary>
    IEnumerator MoveToNextPhase() {
        bActive = false;
        bAnimMoving = true;
        StartCoroutine("HideBoss");
        StartCoroutine("AnimationSwitcher");
        while(bMoving) {
            yield return new WaitForEndOfFrame();
        }
        aSource.PlayOneShot(sfx[1], aSource.volume * GameMaster.gMaster.sfxVol);
        bridgePulse.SetActive(true);
        yield return new WaitForSeconds(1f);
        if(bPhase2)
            phase1Door.Play("PhaseDoorOpen");
        else if(bPhase3) {
            sCrystals.Phase2();
            phase2CamConst.enabled = false;
            phase3CamConst.enabled = true;
            phase2Door.Play("PhaseDoorOpen");
        }
        // Each call advances the index by one, and the phase branch in OnTriggerEnter resets it
        // before every call.
        movingPhaseIndex++;
        targetLoc = locations[movingPhaseIndex].position;
        bMoving = true;
        yield return new WaitForSeconds(2f);
        // The 2 s delay lets the onward travel get under way before WaitOnPlayer starts polling
        // for the player.
        StartCoroutine("WaitOnPlayer");
        bridgePulse.SetActive(false);
    }

    /// <summary>
    /// Clearing bAttacking after 0.5 s is the only step that lets a player contact count as a hit
    /// during a phase loop.
    /// </summary>
    IEnumerator DelayVulnerability() {
        bAnimVulnerable = true;
        StartCoroutine("AnimationSwitcher");
        yield return new WaitForSeconds(0.5f);
        StartCoroutine("ShowBoss");
        bAttacking = false;
    }

    /// <summary>
    /// If neither bPhase2 nor bPhase3 is set, it ends without starting a loop. Otherwise it closes
    /// the door behind the player and starts that phase.
    /// </summary>
    IEnumerator WaitOnPlayer() {
        bAnimIdle = true;
        StartCoroutine("AnimationSwitcher");
        while(Vector3.Distance(GameMaster.gMaster.GetPlayerTransform().position, localTrans.position) > searchDistance) {
            yield return new WaitForEndOfFrame();
        }
        if(bPhase2) {
            phase1Door.Play("PhaseDoorClose");
            StartCoroutine("Phase2");
        } else if(bPhase3) {
            phase2Door.Play("PhaseDoorClose");
            StartCoroutine("Phase3");
        }        
    }

    /// <summary>
    /// Lowers _HeadVis by 2 per second to -0.5. Starting from 0, this takes 0.25 s.
    /// </summary>
    IEnumerator ShowBoss() {
        while(bossMat.GetFloat("_HeadVis") > -0.5f) {
            bossMat.SetFloat("_HeadVis", bossMat.GetFloat("_HeadVis") - Time.deltaTime * 2);
            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// Raises _HeadVis by 2 per second to 0, then zeroes the mini body's local angles, which clears
    /// the staging turn.
    /// </summary>
    IEnumerator HideBoss() {
        while(bossMat.GetFloat("_HeadVis") < 0f) {
            bossMat.SetFloat("_HeadVis", bossMat.GetFloat("_HeadVis") + Time.deltaTime * 2);
            yield return new WaitForEndOfFrame();
        }
        miniBodyTrans.localEulerAngles = Vector3.zero;
    }

    /// <summary>
    /// Moves a fixed fraction of the remaining distance each frame, so the boss approaches the
    /// target but never reaches it exactly. For example, with speed 4 at 60 fps it covers about
    /// 6.7% per frame, or 3.3% in bMoving mode; callers therefore compare against distance
    /// thresholds.
    /// </summary>
    void Move() {
        if(bMoving)
            localTrans.position = Vector3.Lerp(localTrans.position, targetLoc, Time.deltaTime * (speed * 0.5f));
        else
            localTrans.position = Vector3.Lerp(localTrans.position, targetLoc, Time.deltaTime * speed);
    }

    /// <summary>
    /// CounterRotate runs first so the mini body offsets the rotation left from the previous frame.
    /// </summary>
    void Update() {
        CounterRotate();
        if(!bStaging && bActive) {
            // A charge stops within 90% of the collider radius of its target.
            if(Vector3.Distance(localTrans.position, targetLoc) > sCollider.radius * 0.9f) {
                Move();
            }
        } else if(bMoving && Vector3.Distance(localTrans.position, targetLoc) > 0.25f) {
            Move();
        } else {
            bMoving = false;
        }
        // Travel faces the destination, an unfocused boss faces the player, and a focused boss
        // holds its rotation.
        if(bMoving) {
            localTrans.rotation = Quaternion.Slerp(localTrans.rotation, Quaternion.Euler(FaceTarget(targetLoc)), Time.deltaTime * 5f);
        } else if(!bFocus) {
            localTrans.rotation = Quaternion.Slerp(localTrans.rotation, Quaternion.Euler(FaceTarget(GameMaster.gMaster.GetPlayerTransform().position)), Time.deltaTime * 5f);
        }
    }    

    /// <summary>
    /// Returns a z-only rotation that points local +Y at the target in the XY plane. For a target
    /// directly to the right, dir is (1,0), so atan2 gives 0 and the angle is -90, which turns
    /// local up onto +X.
    /// </summary>
    Vector3 FaceTarget(Vector3 targPos) {
        Vector3 dir = targPos - localTrans.position;
        float angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg - 90f;
        return new Vector3(0f, 0f, angle);
    }

    /// <summary>
    /// bActive must be set here because Staging only calls Move while it is true.
    /// </summary>
    public void Initiate() {
        bActive = true;
        bStaging = true;
        targetLoc = locations[1].position;
        bAnimEntrance = true;
        StartCoroutine("AnimationSwitcher");
        StartCoroutine("Staging");
    }

    /// <summary>
    /// Each call serves only the first pending request in the chain, so lower requests wait until
    /// higher ones are cleared.
    /// </summary>
    void AnimationHandler() {
        // Reads the next state, meaning the one being transitioned into. A match shows the
        // transition has begun, so the bool can be dropped without retriggering it.
        animInfo = anim.GetNextAnimatorStateInfo(0);

        if(bAnimAttack) {
            if(animInfo.IsName("Attack"))
            {
                anim.SetBool("bAttack", false);
                bAnimAttack = false;
            } else
            {
                // Clearing every bool first leaves only the requested one raised.
                ResetAnim();
                anim.SetBool("bAttack", true);
            }
        } else if(bAnimDamage){
            if(animInfo.IsName("Damage"))
            {
                anim.SetBool("bDamage", false);
                miniBody.SetBool("bFall", false);
                bAnimDamage = false;
            }
            else
            {
                ResetAnim();
                miniBody.SetBool("bFall", true);
                anim.SetBool("bDamage", true);
            }
        } else if(bAnimVulnerable){
            if(animInfo.IsName("Vulnerable"))
            {
                anim.SetBool("bVulnerable", false);
                miniBody.SetBool("bConfuse", false);
                bAnimVulnerable = false;
            }
            else
            {
                ResetAnim();
                miniBody.SetBool("bConfuse", true);
                anim.SetBool("bVulnerable", true);
            }
        } else if(bAnimSpike) {
            if(animInfo.IsName("SpikeAttack"))
            {
                anim.SetBool("bSpikeAttack", false);
                bAnimSpike = false;
            }
            else
            {
                ResetAnim();
                anim.SetBool("bSpikeAttack", true);
            }
        } else if(bAnimExitTurn) {
            if(animInfo.IsName("ExitingTurn"))
            {
                anim.SetBool("bNeutral", false);
                bAnimExitTurn = false;
            }
            else
            {
                ResetAnim();
                anim.SetBool("bNeutral", true);
            }
        } else if(bAnimEntrance) {
            if(animInfo.IsName("Entrance"))
            {
                anim.SetBool("bEntrance", false);
                miniBody.SetBool("bFly", false);
                bAnimEntrance = false;
            }
            else
            {
                ResetAnim();
                miniBody.SetBool("bFly", true);
                anim.SetBool("bEntrance", true);
            }
        } else if(bAnimMoving) {
            if(animInfo.IsName("Moving"))
            {
                anim.SetBool("bMoving", false);
                bAnimMoving = false;
            }
            else
            {
                ResetAnim();
                anim.SetBool("bMoving", true);
            }
        } else if(bAnimIdle) {
            if(animInfo.IsName("Idle"))
            {
                anim.SetBool("bIdle", false);
                bAnimIdle = false;
            }
            else
            {
                ResetAnim();
                anim.SetBool("bIdle", true);
            }
        }
    }

    /// <summary>
    /// Lowers all eight boss animator bools and all three mini body bools.
    /// </summary>
    void ResetAnim() {
        anim.SetBool("bAttack", false);
        anim.SetBool("bVulnerable", false);
        anim.SetBool("bSpikeAttack", false);
        anim.SetBool("bNeutral", false);
        anim.SetBool("bEntrance", false);
        anim.SetBool("bMoving", false);
        anim.SetBool("bIdle", false);
        anim.SetBool("bDamage", false);
        miniBody.SetBool("bFly", false);
        miniBody.SetBool("bConfuse", false);
        miniBody.SetBool("bFall", false);
    }

    /// <summary>
    /// Keeps the mini body's local x and y angles and sets its z to the negative of the boss's
    /// world z.
    /// </summary>
    void CounterRotate() {
        miniBodyTrans.localRotation = Quaternion.Euler(new Vector3(miniBodyTrans.localRotation.eulerAngles.x, miniBodyTrans.localRotation.eulerAngles.y, 
                                                                    -localTrans.rotation.eulerAngles.z));
    }
}
