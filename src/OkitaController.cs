/*
 * A boss that moves between target points, picks Animator states from public bool flags, and opens
 * a timed vulnerable window. Trigger volumes drive it through ActivateAnimState, MoveTo,
 * ChangeSpeed and RotateTransform. Rest opens the vulnerable window, and Update closes it after
 * fVulnerableTime by reactivating the stored BossPath and moving back to the cached origin.
 * AnimationHandler serves one flag per frame in a fixed priority order. DamageType hits count only
 * while vulnerable, and zero health queues Resting.
 */
using UnityEngine;
using System.Collections;

public class OkitaController : Enemy {

    public SkinnedMeshRenderer mesh;
    public Color priColor;
    public Color secColor;

    public Animator anim;

    public Transform mainCollider; //guide post1 & 2
    public Transform IKTarget;

    public Transform[] target; //could be a transform or vector 3

    public float traverseSpeed;

    public float fVulnerableTime;

    public Transform leftTentacle;
    public Transform rightTentacle;

    /// <summary>
    /// True while Update should keep stepping toward targetPos.
    /// </summary>
    private bool bMoveTo;

    private Vector3 targetPos;

    /// <summary>
    /// Position passed to Rest, returned to when the vulnerable window expires.
    /// </summary>
    private Vector3 cachedPos;

    /// <summary>
    /// traverseSpeed as it was before the last ChangeSpeed, restored when a move finishes.
    /// </summary>
    private float cacheSpeed;

    /// <summary>
    /// Upcoming Animator state on layer 0, read to tell when a requested transition has been taken.
    /// </summary>
    private AnimatorStateInfo nextState;

    public bool bDrill;
    public bool bIdle;
    public bool bAttack;
    public bool bLanding;
    public bool bSpinAttack;
    public bool bWallCling;
    public bool bResting;

    /// <summary>
    /// True during the window in which DamageType hits cause damage.
    /// </summary>
    private bool bVulnerable;
    /// <summary>
    /// Stays false until Idle is first requested, so player contact starts no attack before then.
    /// </summary>
    private bool bAggressive;

    private Vector3 origPos;

    //arena or corridor
    public int originType; //0 for arena 1 for corridor

    private int attackCounter; //counter that is plus once for each attack sequence;

    private float fVulnerableTimeStamp; //time stamp of last vulnerable time

    private BossPath bossPath;

    private Color origPriColor;
    private Color origSecColor;

    private int iHealthCache;

    public override void Start()
    {
        base.Start();

        // Starting health, restored by Reset.
        iHealthCache = iHealth;

        cacheSpeed = traverseSpeed;

        origPos = transform.position;

        bAggressive = false;

        // Original shader colors, put back by ChangeColor after the hit flash.
        origPriColor = mesh.GetComponent<Renderer>().material.GetColor("_PrimColor");
        origSecColor = mesh.GetComponent<Renderer>().material.GetColor("_SecColor");
    }

    private IEnumerator ChangeColor()
    {
        // Shows the hit colors for three seconds, then restores the cached originals.
        mesh.GetComponent<Renderer>().material.SetColor("_PrimColor", priColor);
        mesh.GetComponent<Renderer>().material.SetColor("_SecColor", secColor);

        yield return new WaitForSeconds(3f);

        mesh.GetComponent<Renderer>().material.SetColor("_PrimColor", origPriColor);
        mesh.GetComponent<Renderer>().material.SetColor("_SecColor", origSecColor);
    }

    private void OnTriggerEnter(Collider collider)
    {
        if (bAggressive && collider.CompareTag("Player") && GameMaster.gMaster.IsAlive()) 
        {
            bAttack = true;
        }
        
        if (collider.CompareTag("DamageType") && bVulnerable)
        {
            StartCoroutine("ChangeColor");
            Damage();
            // If the inherited Damage leaves health at exactly zero, Resting is queued.
            if (iHealth == 0)
            {
                bResting = true;
            }
        }
    }

    private void OnTriggerStay(Collider collider)
    {
        nextState = anim.GetNextAnimatorStateInfo(0);

        // Next-state info is only filled in during a transition, so this re-arms the attack only
        // while the Animator is heading into Idle.
        if (bAggressive && collider.CompareTag("Player") && GameMaster.gMaster.IsAlive() && nextState.IsName("Idle")) 
        {
            bAttack = true;
        }
    }

    void Update()
    {
        //handles all animaiton transitions
        AnimationHandler();

        if (bMoveTo && GameMaster.gMaster.IsAlive())
        { 
            Move(targetPos);
        }
        else
        {
            anim.StopPlayback();
        }

        //if vulnerability time has expired
        //reset okita to prepare new attacks
        if (bVulnerable && (Time.time-fVulnerableTimeStamp) > fVulnerableTime)
        {
            // Closes the window: it zeroes the attack count, reactivates the path, sends Okita
            // back to the Rest origin, and shows the tentacles that Rest hid.
            attackCounter = 0;
            bMoveTo = true;
            bossPath.Activate();
            MoveTo(cachedPos);
            bVulnerable = false;

            leftTentacle.gameObject.SetActive(true);
            rightTentacle.gameObject.SetActive(true);
        }
    }

    public void MoveTo(int index)
    {
        // At zero health, index-based moves are ignored. A nonzero-health call needs a valid index
        // into target.
        if (iHealth != 0)
        {
            bMoveTo = true;
            targetPos = target[index].position;
        }
    }

    public void MoveTo(Vector3 targetPosition)
    {
        bMoveTo = true;
        targetPos = targetPosition;
    }

    private void Move(Vector3 posTarg)
    {
        // The move ends within 0.25 units of the target. For example, at speed 80 and 60 fps each
        // step is about 1.33 units, and MoveTowards never overshoots.
        if (Vector3.Distance(transform.position, posTarg) > 0.25f)
        {
            transform.position = Vector3.MoveTowards(transform.position, posTarg, Time.deltaTime * traverseSpeed);
        }
        else
        {
            bMoveTo = false;
            // Restores the speed saved by ChangeSpeed, or the starting speed if it was never called.
            ResetSpeed();
        }
    }

    public void ChangeSpeed(float newSpeed)
    {
        // Two calls before a move ends cache the first new speed rather than the original, and
        // that is what ResetSpeed restores.
        cacheSpeed = traverseSpeed;
        traverseSpeed = newSpeed;
    }

    private void ResetSpeed()
    {
        traverseSpeed = cacheSpeed;
    }

    private void AnimationHandler()
    {
        //set animator state to what it should be depending on its status
        nextState = anim.GetNextAnimatorStateInfo(0);

        // Flags are served in the order Idle, Landing, Drill, Attack, SpinAttack, WallCling,
        // Resting, with only the first set flag handled per frame. A flag first clears every
        // Animator bool and raises its own. Once the next state carries that name, it clears the
        // bool and the flag, which lets lower flags run.
        if (bIdle) 
        {
            if (nextState.IsName("Idle"))
            {
                anim.SetBool("Idle", false);
                bIdle = false;
            }
            else
            {
                ResetAnim();
                anim.SetBool("Idle", true);
                // Requesting Idle arms bAggressive, after which player contact starts attacks.
                bAggressive = true;
            }
        }
        else if (bLanding)
        {
            if (nextState.IsName("Landing"))
            {
                anim.SetBool("Landing", false);
                bLanding = false;
            }
            else
            {
                ResetAnim();
                anim.SetBool("Landing", true);
                // Landing turns the collider back on after Drill, SpinAttack, WallCling or Reset
                // switched it off.
                this.GetComponent<Collider>().enabled = true;
            }
        }
        else if (bDrill)
        {
            if (nextState.IsName("DrillAttack"))
            {
                anim.SetBool("Drill", false);
                bDrill = false;
            }
            else
            {
                ResetAnim();
                anim.SetBool("Drill", true);
                // Drilling ends any vulnerable window and disables the collider, so hits and
                // player contact are not detected.
                bVulnerable = false;
                this.GetComponent<Collider>().enabled = false;
            }
        }
        else if (bAttack)
        {
            if (nextState.IsName("Attack"))
            {
                anim.SetBool("Attack", false);
                bAttack = false;
            }
            else
            {
                ResetAnim();
                anim.SetBool("Attack", true);
            }
        }
        else if (bSpinAttack)
        {
            if (nextState.IsName("SpinAttack"))
            {
                anim.SetBool("SpinAttack", false);
                bSpinAttack = false;
            }
            else
            {
                ResetAnim();
                anim.SetBool("SpinAttack", true);
                bVulnerable = false;
                this.GetComponent<Collider>().enabled = false;
            }
        }
        else if (bWallCling)
        {
            if (nextState.IsName("WallCling"))
            {
                anim.SetBool("WallCling", false);
                bWallCling = false;
            }
            else
            {
                ResetAnim();
                anim.SetBool("WallCling", true);
                this.GetComponent<Collider>().enabled = false;
            }
        }
        else if (bResting)
        {
            if (nextState.IsName("Resting"))
            {
                anim.SetBool("Resting", false);
                bResting = false;
            }
            else
            {
                ResetAnim();
                anim.SetBool("Resting", true);
                // Resting keeps Okita vulnerable for as long as the flag is being served.
                bVulnerable = true;
            }
        }
    }

    private void ResetAnim()
    {
        // Clears every state bool so only one is raised at a time.
        anim.SetBool("Attack", false);
        anim.SetBool("Landing",false);
        anim.SetBool("Idle", false);
        anim.SetBool("Drill", false);
        anim.SetBool("SpinAttack", false);
        anim.SetBool("WallCling", false);
        anim.SetBool("Resting", false);
    }

    public void ActivateAnimState(string animState)
    {
        // Names match the flag names rather than the Animator state names: Drill maps to the
        // DrillAttack state. Unknown names are ignored.
        if (animState == "Drill")
        {
            bDrill = true;
        }
        else if (animState == "Idle")
        {
            bIdle = true;
        }
        else if (animState == "Landing")
        {
            bLanding = true;
        }
        else if (animState == "Attack")
        {
            bAttack = true;
        }
        else if (animState == "SpinAttack")
        {
            bSpinAttack = true;
        }
        else if (animState == "WallCling")
        {
            bWallCling = true;
        }
        else if (animState == "Resting")
        {
            bResting = true;
        }
    }

    public void RotateTransform(float degree)
    {
        // Replaces only the x Euler angle and keeps y and z.
        transform.rotation = Quaternion.Euler(new Vector3(degree, transform.rotation.eulerAngles.y, transform.rotation.eulerAngles.z));
    }

    public override void Reset()
    {
        // Returns the boss to its start position at full health with no move pending. It queues
        // Drill, which keeps the collider off, and sets speed to 80.
        transform.position = origPos;

        targetPos = Vector3.zero;
        bDrill = true;
        traverseSpeed = 80;
        bMoveTo = false;

        iHealth = iHealthCache;

        this.GetComponent<Collider>().enabled = false;
    }

    public void SetOriginType(int oType)
    {
        originType = oType;
    }

    public int GetOriginType()
    {
        return originType;
    }

    public void CounterReset()
    {
        attackCounter = 0;
    }

    public void AttackCounter()
    {
        //attack counter whenever Okita show up
        attackCounter++;
    }

    public int GetAttackCounter()
    {
        return attackCounter;
    }

    public void Rest(Vector3 origin, BossPath path)
    {
        // Hides the tentacles and opens the vulnerable window. It stores where to return and which
        // BossPath to reactivate when Update closes the window.
        leftTentacle.gameObject.SetActive(false);
        rightTentacle.gameObject.SetActive(false);

        bVulnerable = true;

        cachedPos = origin;
        bossPath = path;

        //time stamping when vulnerablility starts
        fVulnerableTimeStamp = Time.time;
    }
}
