/*
 * Drives a ground enemy that chases the player along the x axis and attacks at close range.
 * Trigger callbacks start its coroutines by name (FootSteps, Move, AnimationSwitcher, CheckAlive,
 * Turn), and each of those loops only while its own bool flag stays set, so clearing a flag is how
 * each one is ended. AnimationSwitcher feeds the bIdle, bRun and bAttack mode flags to the
 * Animator. Move pushes the Rigidbody toward the player and hands off to the attack. Neutral is
 * the death path, and Reset restores the spawn state captured in Awake.
 */
using UnityEngine;
using System.Collections;

public class Sithrack : Enemy
{

    //INSPECTOR VARIABLES
    public Collider baseCol;
    public ParticleSystem vfx;
    public SkinnedMeshRenderer mesh;
    public Collider[] damageCol;
    public AudioClip[] sfx;

    //BOOLEAN VERIABLES
    private bool bMove;
    public Animator anim;
    private AnimatorStateInfo nextState;
    public bool bIdle;
    private bool bAttack;
    public bool bRun;
    /// <summary>
    /// Keeps AnimationSwitcher looping; AnimationHandler clears it once the Animator reaches the
    /// requested state.
    /// </summary>
    private bool bSwitcher;
    private bool bForward;
    public Transform player;
    /// <summary>
    /// Spawn position captured in Awake; Reset moves the enemy back here.
    /// </summary>
    private Vector3 vOrig;
    private bool bTurning;
    /// <summary>
    /// True when an attack may start. Move clears it for the 0.5 s attack wait, and OnTriggerStay
    /// will not restart the chase while it is false.
    /// </summary>
    private bool bAttackDelay;
    private bool bPlaySteps;
    private bool bAliveChecker;
    private bool bAlive;
    private bool bReactivate;
    public bool bIsGrounded;
    private Transform localTrans;
    private AudioSource aSource;
    public Rigidbody localRigid;

    private void Awake()
    {
        localTrans = transform;
        vOrig = transform.position;
        bIsGrounded = true;
        aSource = GetComponent<AudioSource>();
    }

    public override void Start()
    {
        bAlive = true;
        bAttackDelay = true;
        // Initial facing is y 90 when bForward is set and y 270 otherwise; Reset and Turn use the
        // same two angles.
        if (bForward)
        {
            transform.rotation = Quaternion.Euler(new Vector3(0, 90, 0));
        }
        else
        {
            transform.rotation = Quaternion.Euler(new Vector3(0, 270, 0));
        }
        bIdle = true;
        bSwitcher = true;
        StartCoroutine("AnimationSwitcher");
    }

    /// <summary>
    /// Started by OnTriggerExit: two seconds after the player leaves, the chase is dropped and idle
    /// is requested. OnTriggerEnter stops it if the player comes back.
    /// </summary>
    IEnumerator DelayIdle()
    {
        yield return new WaitForSeconds(2);
        SetToIdle();
    }

    private void OnTriggerEnter(Collider collider)
    {
        if (collider.CompareTag("Player") && bAlive)
        {
            player = collider.transform;
            // A re-entry cancels the pending idle; bReactivate (set while the player stays in the
            // trigger) and a running chase keep it from starting a second set of chase coroutines.
            StopCoroutine("DelayIdle");
            if (!bReactivate && !bMove)
            {
                SetToActive();
            }
        }
    }

    private void OnTriggerStay(Collider collider)
    {
        // Restarts the chase each time the previous one has ended (bMove false) and the 0.5 s
        // attack wait is over (bAttackDelay true). While the player stays inside, the enemy
        // therefore cycles chase, attack, chase.
        if (bAlive && collider.CompareTag("Player") && CharAttrib.cAttrib.IsAlive() && !bMove && bAttackDelay)
        {
            bReactivate = true;
            player = collider.transform;
            ResetAnim();
            bRun = true;
            bSwitcher = true;
            bMove = true;
            bPlaySteps = true;
            StartCoroutine("FootSteps");
            StartCoroutine("AnimationSwitcher");
            StartCoroutine("Move");
        }
    }

    private void OnTriggerExit(Collider collider)
    {
        if (bAlive && collider.CompareTag("Player"))
        {
            bReactivate = false;
            StartCoroutine("DelayIdle");
        }
    }

    IEnumerator FootSteps()
    {
        while (bPlaySteps)
        {
            // int Random.Range excludes its upper bound, so footsteps use indices 0 to Length-3.
            // With five clips that is 0 to 2, while indices 3 and 4 are played by the attack and
            // death paths.
            aSource.PlayOneShot(sfx[Random.Range(0, sfx.Length - 2)], aSource.volume * GameMaster.gMaster.sfxVol);
            yield return new WaitForSeconds(0.1f);
        }
    }

    /// <summary>
    /// Runs once per frame while bMove is set. An attack clears bMove, so this loop exits after the
    /// attack, and OnTriggerStay must start a new Move.
    /// </summary>
    IEnumerator Move()
    {
        while (bMove)
        {
            if (CharAttrib.cAttrib.IsAlive())
            {
                Moving();
            }
            // Within 2.5 units it stops footsteps and chasing, plays the attack animation and
            // sound, and waits 0.5 s before zeroing velocity and allowing the next attack.
            if (Vector3.Distance(player.position, localTrans.position) < 2.5 && CharAttrib.cAttrib.IsAlive() && bAttackDelay)
            {
                bAliveChecker = true;
                StartCoroutine("CheckAlive");
                aSource.PlayOneShot(sfx[3], aSource.volume * GameMaster.gMaster.sfxVol);
                bAttackDelay = false;
                bMove = false;
                bPlaySteps = false;
                bAttack = true;
                bSwitcher = true;
                StartCoroutine("AnimationSwitcher");
                yield return new WaitForSeconds(0.5f);
                localRigid.velocity = Vector3.zero;
                bAttackDelay = true;
            }
            // A velocity of magnitude 30, for example, is scaled down to 20; anything up to 25 is
            // left alone.
            if (localRigid.velocity.magnitude > 25)
            {
                localRigid.velocity = Vector3.ClampMagnitude(localRigid.velocity, 20);
            }
            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// Works only on x. Inside a 2-unit band around the player, or while not grounded, no force is
    /// added. Otherwise it flips facing if needed, damps velocity that points away from the player,
    /// and adds fVariable of velocity per call; VelocityChange ignores mass.
    /// </summary>
    void Moving()
    {
        if (player.transform.position.x > localTrans.position.x)
        {
            if (Mathf.Abs(localTrans.position.x - player.transform.position.x) > 2 && bIsGrounded)
            {
                if (!bForward)
                {
                    bTurning = true;
                    bForward = true;
                    StartCoroutine("Turn");
                }
                if (localRigid.velocity.x < 0)
                {
                    Decelerator();
                }
                localRigid.AddForce(new Vector3(1, 0, 0) * fVariable, ForceMode.VelocityChange);
            }
        }
        else if (player.transform.position.x < localTrans.position.x)
        {
            if (Mathf.Abs(localTrans.position.x - player.transform.position.x) > 2 && bIsGrounded)
            {
                if (bForward)
                {
                    bForward = false;
                    bTurning = true;
                    StartCoroutine("Turn");
                }
                if (localRigid.velocity.x > 0)
                {
                    Decelerator();
                }
                localRigid.AddForce(new Vector3(-1, 0, 0) * fVariable, ForceMode.VelocityChange);
            }
        }
    }

    /// <summary>
    /// Polls each frame until the player is dead or Neutral clears bAliveChecker, then puts the
    /// enemy in idle. The idle branch of AnimationHandler stops this coroutine whenever idle is
    /// requested.
    /// </summary>
    IEnumerator CheckAlive()
    {
        while (bAliveChecker)
        {
            if (!CharAttrib.cAttrib.IsAlive())
            {
                bAliveChecker = false;
            }
            yield return new WaitForEndOfFrame();
        }
        bMove = false;
        bIdle = true;
        bSwitcher = true;

        StartCoroutine("AnimationSwitcher");
    }

    /// <summary>
    /// Snaps the rotation to the target facing instead of interpolating; the loop repeats each
    /// frame until the read-back angle passes the check.
    /// </summary>
    private IEnumerator Turn()
    {
        while (bTurning)
        {
            if (bForward)
            {
                localTrans.rotation = Quaternion.Euler(0, 90, 0);
                if (localTrans.rotation.eulerAngles.y <= 90)
                {
                    bTurning = false;
                }
            }
            else
            {
                localTrans.rotation = Quaternion.Euler(0, 270, 0);
                if (localTrans.rotation.eulerAngles.y >= 270)
                {
                    bTurning = false;
                }
            }
            yield return new WaitForEndOfFrame();
        }
    }

    IEnumerator AnimationSwitcher()
    {
        while (bSwitcher)
        {
            AnimationHandler();
            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// Priority is idle, then run, then attack. Each Animator bool is held true until the next
    /// state matches, then it and all mode flags are cleared and the switcher stops, so the bool
    /// acts as a one-shot request.
    /// </summary>
    public void AnimationHandler()
    {
        nextState = anim.GetNextAnimatorStateInfo(0);
        if (bIdle)
        {
            if (nextState.IsName("Idle"))
            {
                // Reaching Idle also halts any leftover motion.
                localRigid.velocity = Vector3.zero;
                ResetAnim();
                anim.SetBool("bIdle", false);
                bSwitcher = false;
            }
            else
            {
                StopCoroutine("CheckAlive");
                anim.SetBool("bIdle", true);
            }
        }
        else if (bRun)
        {
            if (nextState.IsName("Run"))
            {
                ResetAnim();
                anim.SetBool("bRun", false);
                bSwitcher = false;
            }
            else
            {
                anim.SetBool("bRun", true);
            }
        }
        else if (bAttack)
        {
            if (nextState.IsName("Attack"))
            {
                ResetAnim();
                anim.SetBool("bAttack", false);
                bSwitcher = false;
            }
            else
            {
                anim.SetBool("bAttack", true);
            }
        }
    }

    /// <summary>
    /// Undoes each change Neutral makes: Animator bools off, mesh and damage colliders on, solid
    /// collider and gravity back, vfx hidden. It then moves the enemy to vOrig and requests idle.
    /// </summary>
    public override void Reset()
    {
        //RESET ENEMIES
        bIsGrounded = true;
        bAlive = true;
        vfx.gameObject.SetActive(false);
        anim.SetBool("bAttack", false);
        anim.SetBool("bRun", false);
        anim.SetBool("bIdle", false);
        mesh.enabled = true;
        foreach (Collider col in damageCol)
        {
            col.enabled = true;
        }
        if (bForward)
        {
            localTrans.rotation = Quaternion.Euler(new Vector3(0, 90, 0));
        }
        else
        {
            localTrans.rotation = Quaternion.Euler(new Vector3(0, 270, 0));
        }
        baseCol.isTrigger = false;
        localRigid.useGravity = true;
        localTrans.position = vOrig;
        bIdle = true;
        bSwitcher = true;
        StartCoroutine("AnimationSwitcher");
    }

    private void ResetAnim()
    {
        bAttack = false;
        bRun = false;
        bIdle = false;
    }

    void Decelerator()
    {
        // Eases velocity toward zero by deltaTime*7.5 of the gap. At 60 fps that is about 0.125,
        // so a velocity of 8 becomes 7 in one call.
        localRigid.velocity = Vector3.Lerp(localRigid.velocity, Vector3.zero, Time.deltaTime * 7.5f);
    }

    /// <summary>
    /// Death: makes the body a trigger without gravity and hides the mesh behind the vfx. It also
    /// clears every loop flag, so each looping coroutine leaves its loop at its next check.
    /// </summary>
    public override void Neutral()
    {
        base.Neutral();
        bAlive = false;
        baseCol.isTrigger = true;
        foreach (Collider col in damageCol)
        {
            col.enabled = false;
        }
        aSource.PlayOneShot(sfx[4], aSource.volume * GameMaster.gMaster.sfxVol);
        localRigid.useGravity = false;
        mesh.enabled = false;
        vfx.gameObject.SetActive(true);
        bMove = false;
        bTurning = false;
        bAliveChecker = false;
        bSwitcher = false;
        bPlaySteps = false;
        anim.SetBool("bAttack", false);
        anim.SetBool("bRun", false);
        anim.SetBool("bIdle", false);
    }

    public override void Stop()
    {
        SetToIdle();
    }

    /// <summary>
    /// Used by Stop and DelayIdle. Clearing bMove and bPlaySteps ends the chase and footstep loops,
    /// then idle is requested through the switcher.
    /// </summary>
    void SetToIdle()
    {
        bAttack = false;
        bMove = false;
        bPlaySteps = false;
        bIdle = true;
        bSwitcher = true;
        localRigid.velocity = Vector3.zero;
        StartCoroutine("AnimationSwitcher");
    }

    /// <summary>
    /// Starts a chase with the run animation, footsteps and Move; OnTriggerEnter calls it only when
    /// no chase is running.
    /// </summary>
    void SetToActive()
    {
        ResetAnim();
        bRun = true;
        bSwitcher = true;
        bMove = true;
        bPlaySteps = true;
        StartCoroutine("FootSteps");
        StartCoroutine("AnimationSwitcher");
        StartCoroutine("Move");
    }
}
