/*
 * Drives a boss enemy in two phases: each player contact while it is at rest pushes it to the next
 * pathLocations waypoint, and once Attack starts CheckEndPath and the boss comes to rest, it
 * cycles through one of three attack waypoint sets chosen by iHealth. FixedUpdate applies force or
 * braking, Update measures the remaining distance and switches pushing to braking to stopping, and
 * coroutines handle turning, damage tint, immunity and the pause after a hit. The bDamage flag
 * passes a hit from OnTriggerEnter to both animators in LateUpdate. At zero health it glides to
 * screen centre and releases elderOne, and Reset restores either the start or the checkpoint
 * recorded by AltFunction.
 */
using UnityEngine;
using System.Collections;

public class Jelatinous : Enemy
{
    public GameObject damageImpact;
    public GameObject sign;
    public AudioClip[] sfx;
    public Mzeendia elderOne;
    public Transform[] springPlants;
    public Collider camUpdate;
    public float plantActivationDelay;
    public SpowerPower plant;
    public Color cDamage;
    public SkinnedMeshRenderer skin;
    public Animator mecanimAnimation;
    public Animator miniMecaAnimation;
    public float fSpeed;
    public Transform[] pathLocations;
    public Transform[] attackPattern1;
    public Transform[] attackPattern2;
    public Transform[] attackPattern3;
    public Collider trigger;
    public ParticleSystem wind;
    public ParticleSystem power;
    private Vector3 vPosition;
    private bool bMove;
    private bool bDecelerate;
    private bool bFollowPath;
    private Vector3 direction;
    private float distance;
    private float curDistance;
    private bool bAttack;
    private int iGlobalIndex;
    private bool bImmune;
    private bool bRotate;
    public bool bDamage;
    private Color cOrig;
    private bool bColorFade;
    private bool bDead;
    private AudioSource aSource;
    private AnimatorStateInfo currentState;
    private Transform localTrans;
    private bool bCheckPoint;
    /// <summary>
    /// Fixed world position used by the checkpoint branch of Reset; AltFunction records only the
    /// rotation.
    /// </summary>
    private Vector3 checkPointPOS = new Vector3(201f, 56f, 0);
    private Quaternion checkPointRot;

    // Emissions
    private ParticleSystem.EmissionModule emWind;
    private ParticleSystem.EmissionModule emPower;

    void Awake()
    {
        //Emissions
        emWind = wind.emission;
        emPower = power.emission;

        localTrans = transform;
        // The untinted colour is read before any damage tint is applied, so FadeOrig has a colour
        // to return to.
        cOrig = skin.GetComponent<Renderer>().material.GetColor("_PrimColor");
        vPosition = localTrans.position;
    }

    public override void Start()
    {
        aSource = GetComponent<AudioSource>();
        wind.Play();
        power.Play();

        // Starting both indices at -1 makes the first increment pick element 0, in OnTriggerEnter
        // and in AttackPattern alike.
        bFollowPath = true;
        iVariable = -1;
        iGlobalIndex = -1;
        vPosition = localTrans.position;
    }

    IEnumerator FadeDamage()
    {
        // FadeDamage and FadeOrig share bColorFade, so when FadeOrig clears it once the material
        // matches cOrig, this loop also ends.
        while(bColorFade)
        {
            skin.GetComponent<Renderer>().material.SetColor("_PrimColor", Color.Lerp(cOrig, cDamage, 5));

            if (cOrig == cDamage)
                bColorFade = false;

            yield return new WaitForEndOfFrame();
        }
    }

    IEnumerator FadeOrig()
    {
        while (bColorFade)
        {
            // A lerp factor of 1 yields cOrig outright, so the check below succeeds on the first
            // pass.
            skin.GetComponent<Renderer>().material.SetColor("_PrimColor", Color.Lerp(skin.GetComponent<Renderer>().material.GetColor("_PrimColor"), cOrig, 1));

            if (cOrig == skin.GetComponent<Renderer>().material.GetColor("_PrimColor"))
                bColorFade = false;

            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// Started on a hit once attacking has been switched off; after one second the boss resumes its
    /// pattern and its colour is restored.
    /// </summary>
    IEnumerator Pause()
    {
        yield return new WaitForSeconds(1);
        bAttack = true;
        bColorFade = true;
        StartCoroutine("FadeOrig");
    }

    /// <summary>
    /// For two seconds after a hit, further mega-mode contacts still stop the boss but cost no
    /// health.
    /// </summary>
    IEnumerator ImmunityCounter()
    {
        yield return new WaitForSeconds(2);
        bImmune = false;
    }

    /// <summary>
    /// Polls every frame until the boss is neither pushing nor braking, then enables the attack
    /// phase that FixedUpdate drives; Reset stops this coroutine.
    /// </summary>
    IEnumerator CheckEndPath()
    {
        while(!bAttack)
        {
            if (!bMove && !bDecelerate)
                bAttack = true;

            yield return new WaitForEndOfFrame();
        }
    }

    IEnumerator Rotate()
    {
        while (bRotate)
        {
            // Turns the body's up axis onto the travel direction; bRotate is cleared at once, so
            // the loop body runs a single time per start.
            localTrans.rotation = Quaternion.FromToRotation(localTrans.up, direction) * localTrans.rotation;
            bRotate = false;
            yield return new WaitForEndOfFrame();
        }

        // The move sound plays a quarter second after the turn, scaled by the global sfx volume.
        yield return new WaitForSeconds(0.25f);
        aSource.PlayOneShot(sfx[1], aSource.volume * GameMaster.gMaster.sfxVol);
    }

    private void OnTriggerEnter(Collider collider)
    {
        // A contact only advances the path while the boss is at rest. With five waypoints,
        // contacts take iVariable from -1 to 0, 1, 2 and 3, and the fifth contact reaches 4.
        if(bFollowPath && (collider.CompareTag("Player")) && !bMove)
        {
            bMove = true;
            bDecelerate = false;

            iVariable += 1;

            // Reaching the last waypoint clamps the index there, ends path following and disables
            // the trigger collider, so no later contact advances the path.
            if (iVariable >= (pathLocations.Length - 1))
            {
                iVariable = pathLocations.Length - 1;
                bFollowPath = false;
                trigger.enabled = false;
            }


            // direction and distance describe the whole leg; Move pushes along it, and Update
            // compares the shrinking curDistance against distance.
            direction = Vector3.Normalize(pathLocations[iVariable].position - localTrans.position);
            distance = Vector3.Distance(localTrans.position, pathLocations[iVariable].position);
            bRotate = true;
            StartCoroutine("Rotate");
        }

        // During the attack phase, a contact in mega mode damages the boss and always halts it so
        // AttackPattern picks a fresh target; otherwise the player is hurt.
        if (bAttack && (collider.CompareTag("Player")))
        {
            if (CharAttrib.cAttrib.GetMegaMode())
            {
                if (!bImmune)
                {
                    Instantiate(damageImpact, GameMaster.gMaster.GetPlayerTransform().position, Quaternion.identity);
                    // The power effect is restarted with zero emission; AttackPattern turns it
                    // back on only after the colour fade has ended.
                    power.Stop();
                    emPower.rateOverTime = 0f;
                    power.Play();
                    // bDamage is read in LateUpdate by both animation routines, and MiniAnimation
                    // clears it.
                    bDamage = true;
                    iHealth -= 1;
                    bImmune = true;
                    StartCoroutine("ImmunityCounter");
                }

                GetComponent<Rigidbody>().velocity = Vector3.zero;
                bMove = false;
                bDecelerate = false;
            }
            else if (iHealth != 0)
            {
                // The player is hurt only while the boss still has health, so contact during the
                // death sequence is harmless.
                CharAttrib.cAttrib.UpdateHealth(-1);
            }
        }
    }

    void FixedUpdate()
    {
        // Physics work runs here at the fixed step: pushing, braking, and choosing the next attack
        // target once the boss is at rest.
        if (bMove)
            Move();

        if (bDecelerate)
            Decelerate();

        if (bAttack)
           AttackPattern();
    }

    void Update()
    {
        // curDistance is measured against the current target: the attack waypoint for the present
        // health at iGlobalIndex, or the path waypoint at iVariable.
        if (bMove || bDecelerate)
        {
            if (bAttack)
            {
                if (iHealth == 3)
                    curDistance = Vector3.Distance(localTrans.position, attackPattern1[iGlobalIndex].position);

                else if (iHealth == 2)
                    curDistance = Vector3.Distance(localTrans.position, attackPattern2[iGlobalIndex].position);

                else if (iHealth == 1)
                    curDistance = Vector3.Distance(localTrans.position, attackPattern3[iGlobalIndex].position);
            }
            else
            {
                curDistance = Vector3.Distance(localTrans.position, pathLocations[iVariable].position);
            }
        }

        // Braking ends below speed 1 with a snap to zero; pushing turns into braking once under
        // 15% of the leg remains, for example within 3 units of a 20-unit leg.
        if (GetComponent<Rigidbody>().velocity.magnitude < 1 && bDecelerate)
        {
            GetComponent<Rigidbody>().velocity = Vector3.zero;
            bDecelerate = false;
        }
        else if (bMove && curDistance < (distance * 0.15f))
        {
            bDecelerate = true;
            bMove = false;
        }

        // bDead makes the death steps run once; the rotation reset leaves the body upright before
        // it moves to the centre.
        if (iHealth <= 0 && !bDead)
        {
            bAttack = false;
            power.Stop();
            emPower.rateOverTime = 0f;
            localTrans.rotation = Quaternion.Euler(Vector3.zero);

            bDead = true;
            StartCoroutine("MoveToCenter");
        }
    }

    IEnumerator MoveToCenter()
    {
        // The screen centre is projected at the near clip plane, then given the boss's own z so it
        // moves only within its plane.
        Vector3 centerPos = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width / 2, Screen.height / 2, Camera.main.nearClipPlane));
        centerPos.z = localTrans.position.z;

        // Each frame covers a time-scaled fraction of the remaining gap, so the motion eases in
        // and stops within 0.5 units.
        while (Vector3.Distance(localTrans.position, centerPos) > 0.5f)
        {
            localTrans.position = Vector3.Slerp(localTrans.position, centerPos, Time.deltaTime * 2);
            yield return new WaitForEndOfFrame();
        }

        // elderOne is detached from the boss's hierarchy here; Reset parents it back.
        elderOne.transform.parent = null;
        elderOne.UnPoison();

        foreach(Transform plant in springPlants)
			plant.gameObject.SetActive(false);

        // Timed sequence: four seconds on, the body is hidden and the sign shown; five seconds
        // later the camUpdate collider is enabled.
        yield return new WaitForSeconds(4.0f);

        skin.GetComponent<Renderer>().enabled = false;
        sign.SetActive(true);

        yield return new WaitForSeconds(5.0f);
        camUpdate.enabled = true;
    }

    void LateUpdate()
    {
        // Animation and wind run after the frame's movement; wind emits only while speed is above
        // 1.
        UpdateAnimation();

        if (GetComponent<Rigidbody>().velocity.magnitude > 1)
            emWind.rateOverTime = 20f;
        else
            emWind.rateOverTime = 0f;
    }

    void UpdateAnimation()
    {
        JellyAnimation();
        MiniAnimation();
    }

    void JellyAnimation()
    {
        // Each Animator bool is set to start a transition and cleared once that state is reached,
        // so it acts as a one-shot trigger; the GetBool check stops the same branch repeating
        // every frame.
        currentState = mecanimAnimation.GetCurrentAnimatorStateInfo(0);

        // A pending hit plays the damage sound, halts the boss and suspends attacking; FadeDamage
        // tints it, and Pause restores the tint and attacking one second later.
        if (bDamage)
        {
            if (currentState.IsName("Damage"))
            {
                mecanimAnimation.SetBool("Damage", false);
            }
            else if (!mecanimAnimation.GetBool("Damage"))
            {
                aSource.PlayOneShot(sfx[0], aSource.volume * GameMaster.gMaster.sfxVol);
                bMove = false;
                bDecelerate = false;
                mecanimAnimation.SetBool("Idle", false);
                mecanimAnimation.SetBool("Moving", false);
                mecanimAnimation.SetBool("Damage", true);
                GetComponent<Rigidbody>().velocity = Vector3.zero;
                bAttack = false;
                bColorFade = true;
                StartCoroutine("FadeDamage");
                StartCoroutine("Pause");
            }
        }
        else if (GetComponent<Rigidbody>().velocity.magnitude < 1.5f && !bAttack)
        {
            // Idle applies when speed is under 1.5 and the boss is not attacking; otherwise any
            // speed or pending push selects the moving state.
            if (currentState.IsName("Idle"))
            {
                mecanimAnimation.SetBool("Idle", false);
            }
            else if (!mecanimAnimation.GetBool("Idle"))
            {
                mecanimAnimation.SetBool("Moving", false);
                mecanimAnimation.SetBool("Idle", true);
                mecanimAnimation.SetBool("Damage", false);
            }
        }
        else if ((GetComponent<Rigidbody>().velocity.magnitude > 0) || bMove)
        {
            if (currentState.IsName("JellyPush"))
            {
                mecanimAnimation.SetBool("Moving", false);
            }
            else if (!mecanimAnimation.GetBool("Moving"))
            {
                mecanimAnimation.SetBool("Idle", false);
                mecanimAnimation.SetBool("Moving", true);
                mecanimAnimation.SetBool("Damage", false);
            }
        }
    }

    void MiniAnimation()
    {
        currentState = miniMecaAnimation.GetCurrentAnimatorStateInfo(0);

        // bDamage is cleared only when the mini animator reaches its Damage state, so until then
        // JellyAnimation's damage branch takes precedence.
        if (bDamage)
        {
            if (currentState.IsName("Damage"))
            {
                bDamage = false;
                miniMecaAnimation.SetBool("bDamage", false);
            }
            else if (!miniMecaAnimation.GetBool("bDamage"))
            {
                miniMecaAnimation.SetBool("bIdle", false);
                miniMecaAnimation.SetBool("bMoving", false);
                miniMecaAnimation.SetBool("bDamage", true);
            }
        }
        else if ((GetComponent<Rigidbody>().velocity.magnitude > 0) || bMove)
        {
            if (currentState.IsName("Moving"))
            {
                miniMecaAnimation.SetBool("bMoving", false);
            }
            else if (!miniMecaAnimation.GetBool("bMoving"))
            {
                miniMecaAnimation.SetBool("bIdle", false);
                miniMecaAnimation.SetBool("bMoving", true);
                miniMecaAnimation.SetBool("bDamage", false);
            }
        }
    }

    public override void Reset()
    {
        // A pending CheckEndPath is stopped so the attack phase cannot begin from before the
        // reset; a full level reset discards any checkpoint.
        StopCoroutine("CheckEndPath");
        if (GameMaster.gMaster.bLevelReset)
            bCheckPoint = false;

        if (bCheckPoint)
        {
            foreach (Transform plant in springPlants)
            {
                plant.gameObject.SetActive(true);
            }

            camUpdate.enabled = false;
            sign.SetActive(false);
            // elderOne is placed at the boss's pose and parented before the boss itself is moved
            // below, so it travels with the boss as a child.
            elderOne.transform.position = localTrans.position;
            elderOne.transform.rotation = localTrans.rotation;
            elderOne.transform.parent = transform;
            skin.enabled = true;
            elderOne.Reset();

            plant.Deactivate();

            bDead = false;
            power.Stop();
            emPower.rateOverTime = 0f;
            power.Play();

            // Checkpoint restore: saved rotation, fixed position, and iVariable 4, so the next
            // contact targets index 5, or the last waypoint if the array is shorter.
            localTrans.rotation = checkPointRot;
            GetComponent<Rigidbody>().velocity = Vector3.zero;
            trigger.enabled = true;
            bFollowPath = true;
            bAttack = false;
            localTrans.position = checkPointPOS;
            iVariable = 4;
            iGlobalIndex = -1;
            bMove = false;
            bDecelerate = false;
            iHealth = 3;
        }
        else
        {
            foreach (Transform plant in springPlants)
            {
                plant.gameObject.SetActive(true);
            }

            camUpdate.enabled = false;
            sign.SetActive(false);
            elderOne.transform.position = localTrans.position;
            elderOne.transform.rotation = localTrans.rotation;
            elderOne.transform.parent = transform;
            skin.enabled = true;
            elderOne.Reset();

            plant.Deactivate();

            bDead = false;
            power.Stop();
            emPower.rateOverTime = 0f;
            power.Play();

            // Fresh restore: upright rotation, the position captured in Start, and iVariable -1,
            // so the next contact targets the first waypoint.
            localTrans.rotation = Quaternion.Euler(Vector3.zero);
            GetComponent<Rigidbody>().velocity = Vector3.zero;
            trigger.enabled = true;
            bFollowPath = true;
            bAttack = false;
            localTrans.position = vPosition;
            iVariable = -1;
            iGlobalIndex = -1;
            bMove = false;
            bDecelerate = false;
            iHealth = 3;
        }
    }

    public override void Attack()
    {
        StartCoroutine("CheckEndPath");
    }

    public override void AltFunction()
    {
        // Only the rotation is saved here; the position comes from checkPointPOS.
        bCheckPoint = true;
        checkPointRot = localTrans.rotation;
    }

    /// <summary>
    /// Acceleration-mode force ignores mass. In the attack phase, speed rises as health falls: with
    /// fSpeed 10, the push is 5 at health 3, 7.5 at 2 and 10 at 1.
    /// </summary>
    void Move()
    {
        if (bAttack)
        {
            if (iHealth == 3)
                GetComponent<Rigidbody>().AddForce(direction * (fSpeed * 0.50f), ForceMode.Acceleration);
            else if (iHealth == 2)
                GetComponent<Rigidbody>().AddForce(direction * (fSpeed * 0.75f), ForceMode.Acceleration);
            else if (iHealth == 1)
                GetComponent<Rigidbody>().AddForce(direction * fSpeed, ForceMode.Acceleration);
        }
        else
        {
            GetComponent<Rigidbody>().AddForce(direction * fSpeed, ForceMode.Acceleration);
        }
    }

    void Decelerate()
    {
        // The lerp factor scales with the distance left: with curDistance 2 and a 0.02 step, each
        // step removes 9% of the velocity.
        GetComponent<Rigidbody>().velocity = Vector3.Lerp(GetComponent<Rigidbody>().velocity, Vector3.zero, Time.deltaTime * curDistance * 2.25f);
    }

    void AttackPattern()
    {
        // Power particles stay off while a colour fade is running and emit at 10 otherwise.
        if (bColorFade)
            emPower.rateOverTime = 0f;
        else
            emPower.rateOverTime = 10f;

        if (!bMove && !bDecelerate)
        {
            if (iHealth == 3)
            {
                // iGlobalIndex is shared by all three sets and is not reset on a hit, so after
                // damage the new set continues from the next index and wraps to 0 when that index
                // runs past its end, for example from 3 to 4 to 0 in a four-entry set.
                iGlobalIndex += 1;

                if(iGlobalIndex >= attackPattern1.Length)
                {
                    iGlobalIndex = 0;
                }

                direction = Vector3.Normalize(attackPattern1[iGlobalIndex].position - localTrans.position);
                distance = Vector3.Distance(localTrans.position, attackPattern1[iGlobalIndex].position);
                bMove = true;
                bDecelerate = false;
                bRotate = true;
                StartCoroutine("Rotate");
            }
            else if (iHealth == 2)
            {
                iGlobalIndex += 1;

                if (iGlobalIndex >= attackPattern2.Length)
                {
                    iGlobalIndex = 0;
                }

                direction = Vector3.Normalize(attackPattern2[iGlobalIndex].position - localTrans.position);
                distance = Vector3.Distance(localTrans.position, attackPattern2[iGlobalIndex].position);
                bMove = true;
                bDecelerate = false;
                bRotate = true;
                StartCoroutine("Rotate");
            }
            else if (iHealth == 1)
            {
                iGlobalIndex += 1;

                if (iGlobalIndex >= attackPattern3.Length)
                {
                    iGlobalIndex = 0;
                }

                direction = Vector3.Normalize(attackPattern3[iGlobalIndex].position - localTrans.position);
                distance = Vector3.Distance(localTrans.position, attackPattern3[iGlobalIndex].position);
                bMove = true;
                bDecelerate = false;
                bRotate = true;
                StartCoroutine("Rotate");
            }
        }
    }
}
