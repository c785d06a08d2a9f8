/*
 * Chooses one player animation per frame from CharMotion, CharAttrib and GameMaster flags.
 * UpdateAnimator walks a priority chain and the first matching condition wins. Each branch treats
 * its Animator bool as a one-shot request: while the animator is not yet in the target state,
 * every bool is cleared and the branch's own bool set; once the state is entered, that bool is
 * cleared so the transition is not repeated. IdleDetector runs alongside as a coroutine, and
 * BeIdle and PowerAnim let other code force an idle or power-intro animation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MecanimController : MonoBehaviour {

    //Animators
    public Animator animator;
    public CharMotion cMotion;

    /// <summary>
    /// Parameter names are hashed once so each SetBool call skips the string lookup.
    /// </summary>
    private static readonly int anim_jump = Animator.StringToHash("jump");
    private static readonly int anim_falling = Animator.StringToHash("falling");
    private static readonly int anim_walk = Animator.StringToHash("walk");
    private static readonly int anim_run = Animator.StringToHash("run");
    private static readonly int anim_idle = Animator.StringToHash("idle");
    private static readonly int anim_megaMode = Animator.StringToHash("megaMode");
    private static readonly int anim_fallIdle = Animator.StringToHash("fallIdle");
    private static readonly int anim_fallRun = Animator.StringToHash("fallRun");
    private static readonly int anim_wallSlide = Animator.StringToHash("wallSlide");
    private static readonly int anim_wallJump = Animator.StringToHash("wallJump");
    private static readonly int anim_death = Animator.StringToHash("death");
    private static readonly int anim_levelComplete = Animator.StringToHash("levelComplete");
    private static readonly int anim_lookBack = Animator.StringToHash("lookBack");
    private static readonly int anim_fly = Animator.StringToHash("fly");
    private static readonly int anim_bJumpClimb = Animator.StringToHash("bJumpClimb");
    private static readonly int anim_power = Animator.StringToHash("bPower");

    private AnimatorStateInfo currentState;

    /// <summary>
    /// Set when Falling is requested and cleared once a walk, run or landing state is entered, so
    /// touching down after a fall picks FallToRun or FallToIdle instead of plain run or idle.
    /// </summary>
    private bool bIsFalling;
    /// <summary>
    /// Forced idle request from BeIdle; cleared once Base.Idle is reached or when look-back takes
    /// over.
    /// </summary>
    private bool bIdle;
    /// <summary>
    /// Raised by IdleDetector after about ten seconds of standing still; requests the levelComplete
    /// animation until EndLevel is entered.
    /// </summary>
    private bool bIdleAnim;
    /// <summary>
    /// While true the power-intro branch outranks all others; delayPowerAnim clears it about 4.38
    /// seconds after it starts.
    /// </summary>
    private bool bPowerIntro;


    void Start() {
        StartCoroutine("IdleDetector");
    }

    void Update() {
        UpdateAnimator();
    }

    /// <summary>
    /// Samples every 0.1 seconds: time accumulates only while there is no analog input and the
    /// player is grounded and not wall-sliding. Past 10 seconds it raises bIdleAnim and restarts
    /// the count, so the idle animation is requested again about every ten seconds of continued
    /// stillness; any input resets the count and cancels the request.
    /// </summary>
    private IEnumerator IdleDetector() {
        float timer = 0f;
        while (true) {
            yield return new WaitForSeconds(0.1f);
            if (cMotion.vAnalog == Vector2.zero && cMotion.bIsGrounded && !cMotion.bWallSlide) {
                timer += 0.1f;
            } else {
                timer = 0f;
                bIdleAnim = false;
            }
            if (timer > 10f) {
                timer = 0;
                bIdleAnim = true;
            }
        }
    }

    private void UpdateAnimator() {
        currentState = animator.GetCurrentAnimatorStateInfo(0);

        //POWER INTRO DISPATCHER\\
        if (bPowerIntro) {
            // Top priority: the intro is re-requested each frame until the animator reports the
            // Power state.
            if (!currentState.IsName("OtherMechanics.Power")) {
                Reset();
                animator.SetBool(anim_power, true);
                StartCoroutine("delayPowerAnim");
            }
        } else if (GameMaster.gMaster.bLookBack) {
            if (currentState.IsName("OtherMechanics.LookBack")) {
                // Entering LookBack clears the request, but this branch keeps winning while
                // GameMaster.bLookBack stays true, so lower states cannot start.
                this.animator.SetBool(anim_lookBack, false);
            } else {
                Reset();
                this.bIdle = false;
                this.animator.SetBool(anim_lookBack, true);
            }
        } else if (CharAttrib.cAttrib.GetHealth() == 0) {
            // Health of exactly zero; a negative value does not select this branch.
            if (currentState.IsName("OtherMechanics.Death")) {
                this.animator.SetBool(anim_death, false);
            } else {
                Reset();
                this.animator.SetBool(anim_death, true);
            }
        } else if (!this.cMotion.bIsGrounded && this.cMotion.bEdgeClimb) {
            // Entering ClimbJump also clears CharMotion's bEdgeClimb, so this branch consumes the
            // climb flag.
            if (currentState.IsName("JumpingMechanics.ClimbJump")) {
                this.animator.SetBool(anim_bJumpClimb, false);
                this.cMotion.bEdgeClimb = false;
            } else {
                Reset();
                this.animator.SetBool(anim_bJumpClimb, true);
            }
        } else if (this.cMotion.bIsGrounded && this.bIdle) {
            // A forced idle is served only on the ground and ends as soon as Base.Idle is entered.
            if (currentState.IsName("Base.Idle")) {
                bIdle = false;
                this.animator.SetBool(anim_idle, false);
            } else {
                Reset();
                this.animator.SetBool(anim_idle, true);
            }
        } else if (GameMaster.gMaster.bInputActive) {
            // Movement states are chosen only while input is active; otherwise the Animator bools
            // keep their last values. Flying needs balloon form with the alternate controller on,
            // the player airborne and the right trigger held.
            if (CharAttrib.cAttrib.GetForm() == (int)CharState.ALTFORM.BALLOON && CharAttrib.cAttrib.AltControllerIsOn()
            && !this.cMotion.bIsGrounded && GameMaster.gMaster.GetRightTriggerStat()) {
                if (currentState.IsName("FallingMechanics.Fly")) {
                    this.animator.SetBool(anim_fly, false);
                } else {
                    Reset();
                    this.animator.SetBool(anim_fly, true);
                }
            } else if (this.bIdleAnim) {
                if (currentState.IsName("OtherMechanics.EndLevel")) {
                    this.animator.SetBool(anim_levelComplete, false);
                    this.bIdleAnim = false;
                } else {
                    Reset();
                    this.animator.SetBool(anim_levelComplete, true);
                }
            } else if (this.cMotion.bWallJump && !this.cMotion.bIsGrounded) {
                if (currentState.IsName("JumpingMechanics.WallJump")) {
                    this.animator.SetBool(anim_wallJump, false);
                } else {
                    Reset();
                    this.animator.SetBool(anim_wallJump, true);
                }
            } else if (!this.cMotion.bIsGrounded && this.cMotion.rBody.velocity.y > 1f
                       && !this.cMotion.bWallSlide && !this.cMotion.bWallJump) { //Jump
                // Jump and Falling need vertical speed beyond ±1, so at the top of a jump (y speed
                // 0.5) neither matches and the checks fall through to wall slide and below.
                if (currentState.IsName("JumpingMechanics.Jump")) {
                    this.animator.SetBool(anim_jump, false);
                } else {
                    Reset();
                    this.animator.SetBool(anim_jump, true);
                }
            } else if (!this.cMotion.bIsGrounded && this.cMotion.rBody.velocity.y < -1f
                       && !this.cMotion.bTorso) { //Falling
                if (currentState.IsName("FallingMechanics.Falling")) {
                    this.animator.SetBool(anim_falling, false);
                } else {
                    Reset();
                    this.animator.SetBool(anim_falling, true);
                    this.bIsFalling = true;
                }
            } else if (this.cMotion.bWallSlide && this.cMotion.colDirection != 0f
                       && !this.cMotion.bIsGrounded) {
                if (currentState.IsName("JumpingMechanics.WallSlide")) {
                    this.animator.SetBool(anim_wallSlide, false);
                } else {
                    Reset();
                    this.animator.SetBool(anim_wallSlide, true);
                }
            } else if (this.cMotion.bIsGrounded && Mathf.Abs(this.cMotion.vAnalog.x) > 0.25f && !this.cMotion.bRun) { //Walk transition
                if (currentState.IsName("GroundMechanics.Walk")) {
                    this.animator.SetBool(anim_walk, false);
                    this.bIsFalling = false;
                } else {
                    Reset();
                    this.animator.SetBool(anim_walk, true);
                }
            } else if (Mathf.Abs(this.cMotion.vAnalog.x) > 0.25f && this.cMotion.bIsGrounded
                       && this.bIsFalling && this.cMotion.bRun) { //Fall To Run transition
                // Reached only with run on; a landing while walking is caught by the walk branch
                // above, which also clears bIsFalling.
                if (currentState.IsName("FallingMechanics.FallToRun")) {
                    this.animator.SetBool(anim_fallRun, false);
                    this.bIsFalling = false;
                } else {
                    Reset();
                    this.animator.SetBool(anim_fallRun, true);
                }
            } else if (this.cMotion.bIsGrounded && Mathf.Abs(this.cMotion.vAnalog.x) < 0.1f
                       && this.cMotion.rBody.velocity.magnitude > 1f) {
                // Stick nearly centred (under 0.1) while still moving faster than 1 unit per
                // second, such as sliding to a stop, keeps the walk animation.
                if (currentState.IsName("GroundMechanics.Walk")) {
                    this.animator.SetBool(anim_walk, false);
                    this.bIsFalling = false;
                } else {
                    Reset();
                    this.animator.SetBool(anim_walk, true);
                }
            } else if (this.cMotion.bIsGrounded && Mathf.Abs(this.cMotion.vAnalog.x) > 0.25f
                       && this.cMotion.bRun && !CharAttrib.cAttrib.GetMegaMode()) { //Run transition
                // Checked after the fall-to-run branch, so a run that lands from a fall plays
                // FallToRun first; mega mode goes to the branch below.
                if (currentState.IsName("GroundMechanics.Run")) {
                    this.animator.SetBool(anim_run, false);
                    this.bIsFalling = false;
                } else {
                    Reset();
                    this.animator.SetBool(anim_run, true);
                }
            } else if (Mathf.Abs(this.cMotion.vAnalog.x) > 0.25f
                       && CharAttrib.cAttrib.GetMegaMode() && this.cMotion.bRun) { //Mega mode transition
                if (currentState.IsName("GroundMechanics.MegaMode")) {
                    this.animator.SetBool(anim_megaMode, false);
                } else {
                    Reset();
                    this.animator.SetBool(anim_megaMode, true);
                }
            } else if (Mathf.Abs(this.cMotion.vAnalog.x) < 0.25f && this.cMotion.bIsGrounded
                       && this.bIsFalling) { //Fall To Idle transition
                // Stick under 0.25 on landing after a fall plays FallToIdle before plain idle.
                if (currentState.IsName("FallingMechanics.FallToIdle")) {
                    this.animator.SetBool(anim_fallIdle, false);
                    this.bIsFalling = false;
                } else {
                    Reset();
                    this.animator.SetBool(anim_fallIdle, true);
                }
            } else if (Mathf.Abs(this.cMotion.vAnalog.x) < 0.25f
                       && this.cMotion.bIsGrounded && !GameMaster.gMaster.bLookBack) { //Idle transition
                // EndLevel counts as idle here, so the idle animation from IdleDetector is not
                // restarted.
                if (currentState.IsName("Base.Idle") || currentState.IsName("OtherMechanics.EndLevel")) {
                    this.animator.SetBool(anim_idle, false);
                } else {
                    Reset();
                    this.animator.SetBool(anim_idle, true);
                }
            }
        }
    }

    //Normal Reset
    private void Reset() {
        // Clears all sixteen Animator bools so that only the bool a branch sets next is active.
        this.animator.SetBool(anim_jump, false);
        this.animator.SetBool(anim_falling, false);
        this.animator.SetBool(anim_walk, false);
        this.animator.SetBool(anim_run, false);
        this.animator.SetBool(anim_idle, false);
        this.animator.SetBool(anim_megaMode, false);
        this.animator.SetBool(anim_fallIdle, false);
        this.animator.SetBool(anim_fallRun, false);
        this.animator.SetBool(anim_wallSlide, false);
        this.animator.SetBool(anim_wallJump, false);
        this.animator.SetBool(anim_death, false);
        this.animator.SetBool(anim_levelComplete, false);
        this.animator.SetBool(anim_lookBack, false);
        this.animator.SetBool(anim_fly, false);
        this.animator.SetBool(anim_bJumpClimb, false);
        this.animator.SetBool(anim_power, false);
    }

    //Functions
    public void BeIdle() {
        // Sets the idle bool at once and raises bIdle so UpdateAnimator keeps requesting Base.Idle
        // until it is reached.
        Reset();
        this.animator.SetBool(anim_idle, true);
        this.bIdle = true;
    }

    public void PowerAnim() {
        Reset();
        // Only raises the flag; the power-intro branch sets the Animator bool on the next
        // UpdateAnimator.
        this.bPowerIntro = true;
    }

    private IEnumerator delayPowerAnim() {
        // Waits to the end of the frame so the animator reads bPower as true before it is cleared,
        // making it a one-frame pulse.
        yield return new WaitForEndOfFrame();
        animator.SetBool(anim_power, false);
        yield return new WaitForSeconds(4.38f);
        bPowerIntro = false;
    }
}
