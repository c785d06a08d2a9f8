/*
 * Drives a boss that switches between an upright animated form and a rolling ball that sticks to
 * and follows surfaces. Collision callbacks record the latest contact normal, which SurfaceAlign
 * and Move use each physics step to roll along floors and walls. Enemy-tagged trigger hits move it
 * through three phases and, during a timed vulnerable window, cost health. Triggers and coroutines
 * set request flags (bTransform, bIdle, bDamage, bConfused, bAngry) that AnimationHandler consumes
 * every frame to drive the Animator and start the morph and material coroutines. Coroutines are
 * started by name so StopCoroutine and StopAllCoroutines can cancel them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Farook : Enemy
{
    public GameObject damageImpact;

    public DamageVolume dVolume;
    public float angleRot;
    public AudioSource rolling;
    public Transform reference, spike;
    public SkinnedMeshRenderer bossSkin;
    public SphereCollider sCollider, detector;
    public Animator anim;
    public float speed;
    /// <summary>
    /// Request flags read by AnimationHandler; each stays set until the Animator's next state
    /// matches it.
    /// </summary>
    public bool bTransform, bIdle, bDamage, bConfused, bAngry;

    public Material trans, opaque;

    public ParticleSystem dustCloud, pulse;
    /// <summary>
    /// Base dust emission rate read in Start; MovementChecker scales it by the current speed.
    /// </summary>
    float fDCloudERate;
    public TornsGrower[] tgPhase12, tgPhase3;

    public Transform stars;
    /// <summary>
    /// surfaceNormal is the first contact normal of the last tagged collision; rotator accumulates
    /// the spike's spin angle in Update.
    /// </summary>
    Vector3 surfaceNormal, rotator;

    public Mzeendia mzee;
    public Transform torsoJnt;
    public Collider[] bodyCol;

    AnimatorStateInfo nextStateInfo;

    public AudioClip[] sfx;
    /// <summary>
    /// Gates Move in FixedUpdate; it is enabled once the ball morph finishes and disabled on
    /// returning to normal or going idle.
    /// </summary>
    bool bMove;
    /// <summary>
    /// bNormal is true in the upright form and false while rolled, and BossThumps reads it;
    /// bForward picks the sign of the rolling direction.
    /// </summary>
    public bool bNormal, bForward;
    AudioSource aSource;

    /// <summary>
    /// bIntro lasts until a Switcher trigger is met, bVulnerable marks Timer's damage window, and
    /// bDirectionChange is the two-second reversal cooldown.
    /// </summary>
    bool bIntro, bVulnerable, bDirectionChange;
    public bool bPhase1, bPhase2, bPhase3;
    /// <summary>
    /// Cycles 0 to 3 so MovementChecker tries a different nudge direction each time the ball is
    /// found stuck.
    /// </summary>
    int unstuckAttempt;

    Rigidbody rBody;
    ParticleSystem.EmissionModule emDust;
    Vector3 origPos;

    /// <summary>
    /// Reset runs before Unity's Start; while origPos is still zero it calls Start itself so the
    /// cached components exist, and it leaves the object inactive.
    /// </summary>
    void Awake()
    {
        Reset();
    }

    public override void Start()
    {
        rBody = GetComponent<Rigidbody>();
        aSource = GetComponent<AudioSource>();

        bDirectionChange = true;

        // Health drives the phases: when Vulnerable finishes, 3 restores phase 1, 2 starts phase 2
        // and 1 starts phase 3.
        iHealth = 3;
        origPos = transform.position;
        bNormal = true;
        bMove = true;
        bIntro = true;
        bPhase1 = true;

        // The emission module is kept so the rate can be rewritten later; the constant rate is
        // saved as the base for speed scaling.
        emDust = dustCloud.emission;
        fDCloudERate = emDust.rateOverTime.constant;

    }

    /// <summary>
    /// Landing on Wood, Solid or Porus saves the contact normal and turns gravity off, so Move's
    /// push toward the surface alone holds the ball on walls and ceilings.
    /// </summary>
    void OnCollisionEnter(Collision collision)
    {
        if (collision.transform.CompareTag("Wood") || collision.transform.CompareTag("Solid") || collision.transform.CompareTag("Porus"))
        {
            if (!bNormal)
            {
                // A rolled boss meeting a surface with a new normal plays clip 3 or 4 (the integer
                // Random.Range excludes 5) and shakes the camera, unless audio is already playing.
                if (surfaceNormal != collision.contacts[0].normal)
                {
                    if (!aSource.isPlaying)
                    {
                        aSource.PlayOneShot(sfx[Random.Range(3, 5)], aSource.volume * GameMaster.gMaster.sfxVol);
                        GameMaster.gMaster.ShakeCamera();
                    }

                }
            }
            surfaceNormal = collision.contacts[0].normal;
            rBody.useGravity = false;
        }
    }

    /// <summary>
    /// Runs for any collision, tagged or not; the dust follows the contact point, flattened to z =
    /// 0.
    /// </summary>
    void OnCollisionStay(Collision collision)
    {
        dustCloud.transform.position = new Vector3(collision.contacts[0].point.x, collision.contacts[0].point.y, 0);
        // Gravity stays off while rolled so only the surface push applies, and stays on in the
        // upright form.
        if (!bNormal)
        {
            rBody.useGravity = false;
        } else
        {
            rBody.useGravity = true;
        }
    }

    void OnCollisionExit(Collision collision)
    {
        // Leaving a tagged surface restores gravity so a ball rolling off an edge falls.
        if (collision.transform.CompareTag("Wood") || collision.transform.CompareTag("Solid") || collision.transform.CompareTag("Porus"))
        {
            rBody.useGravity = true;
        }
    }

    void OnTriggerEnter(Collider collider)
    {
        if (collider.CompareTag("Switcher") && bIntro)
        {
            bIdle = true;
            bIntro = false;
        }
        if (collider.CompareTag("Enemy"))
        {
            // In phase 1 any Enemy-tagged trigger counts as a hit; Timer opens the damage window
            // and Vulnerable runs the stun sequence.
            if (bPhase1)
            {
                Instantiate(damageImpact, rBody.position, Quaternion.identity);
                StartCoroutine("Timer");
                StartCoroutine("Vulnerable");
                bPhase1 = false;
            }
            else if (bPhase2)
            {
                // In phase 2 only a collider whose Torns.Enter returns "Boss" counts as a hit; any
                // other one is treated as an obstacle.
                if (collider.GetComponent<Torns>().Enter() == "Boss")
                {
                    Instantiate(damageImpact, rBody.position, Quaternion.identity);
                    bPhase2 = false;
                    StartCoroutine("Timer");
                    StartCoroutine("Vulnerable");
                    if (collider.GetComponent<Torns>() != null)
                    {
                        collider.GetComponent<Torns>().ResetTags();
                    }
                }
                else
                {
                    // Reverses only when moving toward the collider, then waits two seconds before
                    // reversing again. Example: collider x = 5, boss x = 3, velocity.x = 2 stops
                    // the body and flips bForward; velocity.x = -2 only starts the cooldown.
                    if (bDirectionChange)
                    {
                        if (collider.transform.position.x > transform.position.x && rBody.velocity.x > 0)
                        {
                            bDirectionChange = false;
                            StartCoroutine("DelayDirectionSwitch");
                            rBody.velocity = Vector3.zero;
                            bForward = !bForward;
                        }
                        else if (collider.transform.position.x < transform.position.x && rBody.velocity.x < 0)
                        {
                            bDirectionChange = false;
                            StartCoroutine("DelayDirectionSwitch");
                            rBody.velocity = Vector3.zero;
                            bForward = !bForward;
                        }
                        else
                        {
                            bDirectionChange = false;
                            StartCoroutine("DelayDirectionSwitch");
                        }
                    }
                }
            }
            else if (bPhase3)
            {
                if (collider.GetComponent<Torns>().Enter() == "Boss")
                {
                    Instantiate(damageImpact, rBody.position, Quaternion.identity);
                    bPhase3 = false;
                    StartCoroutine("Timer");
                    StartCoroutine("Vulnerable");
                    if (collider.GetComponent<Torns>() != null)
                    {
                        collider.GetComponent<Torns>().ResetTags();
                    }
                }
                else
                {
                    // In phase 3 a non-boss hit flips direction whenever the cooldown allows,
                    // wherever the collider lies.
                    if (bDirectionChange)
                    {
                        bDirectionChange = false;
                        StartCoroutine("DelayDirectionSwitch");
                        rBody.velocity = Vector3.zero;
                        bForward = !bForward;
                    }
                }
            }
            else
            {
                // With no phase flag set, the boss is between hits while Vulnerable runs, and
                // damage only lands while Timer holds bVulnerable.
                if (bVulnerable)
                {
                    if (collider.GetComponent<Torns>().Enter() == "Boss")
                    {
                        Instantiate(damageImpact, rBody.position, Quaternion.identity);
                        bVulnerable = false;
                        bConfused = false;
                        iHealth -= 1;
                        aSource.PlayOneShot(sfx[0], aSource.volume * GameMaster.gMaster.sfxVol);
                        bDamage = true;
                        StartCoroutine("StarsOut");
                        // At zero health every coroutine is stopped, MovementChecker and
                        // Vulnerable included, before the death coroutines start.
                        if (iHealth == 0)
                        {
                            StopAllCoroutines();
                            StartCoroutine("StarsOut");
                            StartCoroutine("FadeSkin");
                            StartCoroutine("Death");
                        }
                    }
                }
            }
        }
    }

    void OnTriggerStay(Collider collider)
    {
        // Also hides the switcher, so the intro ends even if the trigger was already overlapping.
        if (collider.CompareTag("Switcher") && bIntro)
        {
            collider.gameObject.SetActive(false);
            bIdle = true;
            bIntro = false;
        }
    }

    /// <summary>
    /// Reset stops all coroutines and deactivates the object, so the stuck checker has to be
    /// restarted on each activation.
    /// </summary>
    void OnEnable()
    {
        StartCoroutine("MovementChecker");
    }

    /// <summary>
    /// Freezes the body and turns off every collider at once, then after two seconds stops the dust
    /// and detaches mzee with a fixed rotation.
    /// </summary>
    IEnumerator Death()
    {
        rBody.isKinematic = true;
        transform.GetComponent<Collider>().enabled = false;
        foreach (Collider col in bodyCol)
        {
            col.enabled = false;
        }
        yield return new WaitForSeconds(2.0f);
        emDust.enabled = false;
        mzee.UnPoison();
        mzee.transform.parent = null;
        mzee.transform.rotation = Quaternion.Euler(0.0f, 270.0f, 0.0f);
    }

    IEnumerator FadeSkin()
    {
        // Waits longer on death, 4.5 s against 1.5 s, before fading.
        if (iHealth == 0)
        {
            yield return new WaitForSeconds(4.5f);
        } else
        {
            yield return new WaitForSeconds(1.5f);
        }
        // Lerp toward zero with factor deltaTime × 5 shrinks the value by a fraction each frame
        // and never reaches zero, so the loop stops below 0.05 and the value is snapped to 0. At
        // 60 fps about 8% is removed per frame.
        while (bossSkin.material.GetFloat("_Body") > 0.05f)
        {
            yield return new WaitForEndOfFrame();
            bossSkin.material.SetFloat("_Body", Mathf.Lerp(bossSkin.material.GetFloat("_Body"), 0.0f, Time.deltaTime * 5.0f));
        }
        bossSkin.material.SetFloat("_Body", 0.0f);
        bossSkin.enabled = false;
        rBody.isKinematic = true;
        transform.GetComponent<Collider>().enabled = false;
    }

    /// <summary>
    /// Stun sequence: confusion and stars, a wait for the damage window to close, anger, then the
    /// next phase chosen from the remaining health.
    /// </summary>
    IEnumerator Vulnerable()
    {
        emDust.enabled = false;
        aSource.PlayOneShot(sfx[0], aSource.volume * GameMaster.gMaster.sfxVol);
        bConfused = true;
        StartCoroutine("StarsIn");
        yield return new WaitForSeconds(2.0f);
        // Waits until Timer closes the window or a hit clears bVulnerable.
        while (bVulnerable == true)
        {
            yield return new WaitForEndOfFrame();
        }
        // After a hit, Timer is stopped and the damage animation gets 0.8 s more.
        if (bDamage)
        {
            StopCoroutine("Timer");
            yield return new WaitForSeconds(0.8f);
        }
        bAngry = true;
        if (stars.gameObject.activeSelf)
        {
            StartCoroutine("StarsOut");
        }
        yield return new WaitForSeconds(1.5f);
        bTransform = true;
        // A window that passes without a hit leaves health at 3 and restarts phase 1; one hit
        // gives 2 and phase 2, which also turns on the detector.
        if (iHealth == 3)
        {
            bPhase1 = true;
        }
        else if (iHealth == 2)
        {
            bPhase2 = true;
            detector.enabled = true;
        }
        else if (iHealth == 1)
        {
            bPhase3 = true;
        }
        // Phase 3 plays clip 1, shows the pulse, reverses direction and swaps the tgPhase12
        // growers for the tgPhase3 ones.
        if (bPhase3)
        {
            aSource.PlayOneShot(sfx[1], aSource.volume * GameMaster.gMaster.sfxVol);
            pulse.gameObject.SetActive(true);
            if (bForward)
            {
                bForward = false;
            }
            else
            {
                bForward = true;
            }
            foreach (TornsGrower tg in tgPhase12)
            {
                tg.Disable();
            }
            foreach (TornsGrower tg in tgPhase3)
            {
                tg.Enable();
            }
        }
        StartCoroutine("SwitchLabel");
        emDust.enabled = true;
    }

    IEnumerator StarsIn()
    {
        stars.gameObject.SetActive(true);
        // Alpha rises by 5 per second until it reaches 0.75, which takes about 0.15 s from fully
        // transparent.
        while (stars.GetComponent<Renderer>().material.color.a < 0.75f)
        {
            Color tempColor = stars.GetComponent<Renderer>().material.color;
            tempColor.a += Time.deltaTime * 5.0f;
            stars.GetComponent<Renderer>().material.color = tempColor;
            yield return new WaitForEndOfFrame();
        }
    }
    IEnumerator StarsOut()
    {
        // Fades at the same rate down to 0.05, then forces alpha to 0 and hides the stars.
        while (stars.GetComponent<Renderer>().material.color.a > 0.05f)
        {
            Color tempColor = stars.GetComponent<Renderer>().material.color;
            tempColor.a -= Time.deltaTime * 5.0f;
            stars.GetComponent<Renderer>().material.color = tempColor;
            yield return new WaitForEndOfFrame();
        }
        Color origColor = stars.GetComponent<Renderer>().material.color;
        origColor.a = 0.0f;
        stars.GetComponent<Renderer>().material.color = origColor;
        stars.gameObject.SetActive(false);
    }

    /// <summary>
    /// Opens the damage window 0.1 s after the triggering hit and closes it 5 s after that hit.
    /// </summary>
    IEnumerator Timer()
    {
        yield return new WaitForSeconds(0.1f);
        bVulnerable = true;
        yield return new WaitForSeconds(4.9f);
        bVulnerable = false;
    }

    /// <summary>
    /// Enables the damage volume, then raises blend shape 0 by 400 per second, about 0.25 s from 0
    /// to 100, before showing the spike and letting the ball move.
    /// </summary>
    IEnumerator TurnToBall()
    {
        dVolume.Enable();
        while (bossSkin.GetBlendShapeWeight(0) < 100.0f)
        {
            yield return new WaitForEndOfFrame();
            bossSkin.SetBlendShapeWeight(0, bossSkin.GetBlendShapeWeight(0) + Time.deltaTime * 400.0f);
        }
        spike.GetComponent<Renderer>().enabled = true;
        bNormal = false;
        bMove = true;
    }

    /// <summary>
    /// Reverses TurnToBall; the body is stopped and gravity restored once the shape is upright.
    /// </summary>
    IEnumerator TurnToNormal()
    {
        dVolume.Disable();
        spike.GetComponent<Renderer>().enabled = false;
        while (bossSkin.GetBlendShapeWeight(0) > 0.0f)
        {
            yield return new WaitForEndOfFrame();
            bossSkin.SetBlendShapeWeight(0, bossSkin.GetBlendShapeWeight(0) - Time.deltaTime * 400.0f);
        }
        bNormal = true;
        bMove = false;
        rBody.velocity = Vector3.zero;
        rBody.useGravity = true;
    }

    IEnumerator BecomeOpaque()
    {
        // Raises _Body on the translucent material to 1, then swaps in the opaque material and
        // puts trans back at 0.7.
        while (trans.GetFloat("_Body") < 1.0f)
        {
            trans.SetFloat("_Body", trans.GetFloat("_Body") + Time.deltaTime * 5.0f);
            yield return new WaitForEndOfFrame();
        }
        bossSkin.material = opaque;
        trans.SetFloat("_Body", 0.7f);
    }

    IEnumerator BecomeTranslucent()
    {
        // Swaps in trans at full _Body and fades it to 0.7, which takes about 0.06 s.
        trans.SetFloat("_Body", 1.0f);
        bossSkin.material = trans;
        while (trans.GetFloat("_Body") > 0.7f)
        {
            trans.SetFloat("_Body", trans.GetFloat("_Body") - Time.deltaTime * 5.0f);
            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// Started on going idle, so the boss rolls into an attack 1.5 s later.
    /// </summary>
    IEnumerator DelayedAttack()
    {
        yield return new WaitForSeconds(1.5f);
        bTransform = true;
    }

    IEnumerator MovementChecker()
    {
        while (true)
        {
            yield return new WaitForSeconds(0.5f);
            // Every 0.5 s a ball slower than 1 unit per second is nudged 0.1 in turn left, right,
            // up and down; moving or returning to the upright form resets the cycle.
            if (bNormal == false && rBody.velocity.magnitude < 1.0f)
            {
                if (unstuckAttempt == 0)
                {
                    unstuckAttempt = 1;
                    transform.position = new Vector3(transform.position.x - 0.1f, transform.position.y, transform.position.z);
                }
                else if (unstuckAttempt == 1)
                {
                    unstuckAttempt = 2;
                    transform.position = new Vector3(transform.position.x + 0.1f, transform.position.y, transform.position.z);
                }
                else if (unstuckAttempt == 2)
                {
                    unstuckAttempt = 3;
                    transform.position = new Vector3(transform.position.x, transform.position.y + 0.1f, transform.position.z);
                }
                else
                {
                    unstuckAttempt = 0;
                    transform.position = new Vector3(transform.position.x, transform.position.y - 0.1f, transform.position.z);
                }
            } else
            {
                unstuckAttempt = 0;
            }
            // Dust rate is base × speed × 0.05; for example a base of 20 at speed 10 gives 10 per
            // second, and a stopped boss emits none.
            emDust.rateOverTime = fDCloudERate * rBody.velocity.magnitude * 0.05f;
        }
    }

    IEnumerator SwitchLabel()
    {
        yield return new WaitForSeconds(1.0f);
        detector.tag = "Finish";
    }

    /// <summary>
    /// Re-enables direction reversal two seconds after the last one.
    /// </summary>
    IEnumerator DelayDirectionSwitch()
    {
        yield return new WaitForSeconds(2.0f);
        bDirectionChange = true;
    }

    void Update()
    {
        if (bForward)
        {
            // Spins the spike in proportion to speed; for example angleRot 10, speed 5 and a 0.02
            // s frame add 1 degree.
            rotator += new Vector3(Time.deltaTime * angleRot * rBody.velocity.magnitude, 0.0f, 0.0f);
        }
        else
        {
            rotator -= new Vector3(Time.deltaTime * angleRot * rBody.velocity.magnitude, 0.0f, 0.0f);
        }
        spike.localEulerAngles = rotator;
        AnimationHandler();
    }

    void FixedUpdate()
    {
        // Alignment runs every physics step, even in the upright form, so the reference is already
        // aligned when rolling starts.
        SurfaceAlign();
        if (bMove)
        {
            Move();
        }
    }

    /// <summary>
    /// The tangent (up.y, -up.x, up.z) is reference.up turned a quarter turn in the XY plane; with
    /// up = (0,1,0) it is (1,0,0), so forward rolls toward +x on flat ground.
    /// </summary>
    void Move()
    {
        if (bForward)
        {
            // A constant 9.81 acceleration into the surface stands in for gravity, which the
            // collisions turn off.
            rBody.AddForce(-surfaceNormal * 9.81f, ForceMode.Acceleration);
            // When heading off the tangent above speed 10, velocity is forced along the tangent at
            // half its size, for example 14 becomes 7, before the drive force is added.
            if (Vector3.Normalize(rBody.velocity) != Vector3.Normalize(new Vector3(reference.up.y, -reference.up.x, reference.up.z)))
            {
                if (rBody.velocity.magnitude > 10.0f)
                {
                    rBody.velocity = Vector3.Normalize(new Vector3(reference.up.y, -reference.up.x, reference.up.z)) * rBody.velocity.magnitude * 0.5f;
                }
            }
            rBody.AddForce(Vector3.Normalize(new Vector3(reference.up.y, -reference.up.x, reference.up.z)) * speed);
        }
        else
        {

            rBody.AddForce(-surfaceNormal * 9.81f, ForceMode.Acceleration);
            if (Vector3.Normalize(rBody.velocity) != -Vector3.Normalize(new Vector3(reference.up.y, -reference.up.x, reference.up.z)))
            {
                if (rBody.velocity.magnitude > 10.0f)
                {
                    rBody.velocity = -Vector3.Normalize(new Vector3(reference.up.y, -reference.up.x, reference.up.z)) * rBody.velocity.magnitude * 0.5f;
                }
            }
            rBody.AddForce(-Vector3.Normalize(new Vector3(reference.up.y, -reference.up.x, reference.up.z)) * speed);
        }
    }

    /// <summary>
    /// Turns the reference so its up axis matches the latest contact normal, which is what Move's
    /// tangent is built from.
    /// </summary>
    void SurfaceAlign()
    {
        reference.rotation = Quaternion.FromToRotation(-reference.up, -surfaceNormal) * reference.rotation;
    }

    /// <summary>
    /// Handles one request per frame in priority order Transform, Idle, Damage, Confused, Angry.
    /// The setup branch repeats every frame until the Animator's next state matches, and then the
    /// flag and its bool are cleared.
    /// </summary>
    void AnimationHandler()
    {
        nextStateInfo = anim.GetNextAnimatorStateInfo(0);

        if (bTransform)
        {
            if (nextStateInfo.IsName("Static"))
            {
                bTransform = false;
                anim.SetBool("bStatic", false);
            }
            else
            {
                // The ball form uses the root collider with the body colliders off; Confused swaps
                // them the other way.
                transform.GetComponent<Collider>().enabled = true;
                foreach (Collider col in bodyCol)
                {
                    col.GetComponent<Collider>().enabled = false;
                }
                mzee.Run();
                AnimReset();
                anim.SetBool("bStatic", true);
                // The morph is started only from the upright form, so an already rolled boss keeps
                // its shape.
                if (bNormal)
                {
                    StartCoroutine("TurnToBall");
                    StartCoroutine("BecomeOpaque");
                }
                sCollider.center = new Vector3(0.9f, 0.0f, 0.0f);
            }
        }
        else if (bIdle)
        {
            if (nextStateInfo.IsName("Idle"))
            {
                bIdle = false;
                anim.SetBool("bIdle", false);
            }
            else
            {
                mzee.Hover2();
                AnimReset();
                if (!bNormal)
                {
                    StartCoroutine("TurnToNormal");
                    StartCoroutine("BecomeTranslucent");
                }
                anim.SetBool("bIdle", true);
                // Going idle stops movement and schedules DelayedAttack.
                sCollider.center = new Vector3(0.9f, 0.07f, 0.0f);
                bMove = false;
                rBody.velocity = Vector3.zero;
                StartCoroutine("DelayedAttack");
            }
        }
        else if (bDamage)
        {
            if (nextStateInfo.IsName("Damage"))
            {
                bDamage = false;
                anim.SetBool("bDamage", false);
            }
            else
            {
                mzee.Fall();
                AnimReset();
                if (!bNormal)
                {
                    StartCoroutine("TurnToNormal");
                    StartCoroutine("BecomeTranslucent");
                }
                anim.SetBool("bDamage", true);
                sCollider.center = new Vector3(0.9f, 0.07f, 0.0f);
                // The body is only stopped when not kinematic, since Death makes it kinematic.
                if (rBody.isKinematic == false)
                {
                    rBody.velocity = Vector3.zero;
                }
            }
        }
        else if (bConfused)
        {
            if (nextStateInfo.IsName("Confused"))
            {
                bConfused = false;
                anim.SetBool("bConfused", false);
            }
            else
            {
                transform.GetComponent<Collider>().enabled = false;
                foreach (Collider col in bodyCol)
                {
                    col.GetComponent<Collider>().enabled = true;
                }
                mzee.Confuse();
                AnimReset();
                if (!bNormal)
                {
                    StartCoroutine("TurnToNormal");
                    StartCoroutine("BecomeTranslucent");
                }
                anim.SetBool("bConfused", true);
                sCollider.center = new Vector3(0.9f, 0.07f, 0.0f);
                rBody.velocity = Vector3.zero;
            }
        }
        else if (bAngry)
        {
            if (nextStateInfo.IsName("Angry"))
            {
                bAngry = false;
                anim.SetBool("bAngry", false);
            }
            else
            {
                // Five camera shakes spaced 0.25 s apart.
                StartCoroutine("ShakeCam");
                mzee.Angry();
                AnimReset();
                if (!bNormal)
                {
                    StartCoroutine("TurnToNormal");
                    StartCoroutine("BecomeTranslucent");
                }
                anim.SetBool("bAngry", true);
                sCollider.center = new Vector3(0.9f, 0.07f, 0.0f);
                rBody.velocity = Vector3.zero;
            }
        }

    }

    IEnumerator ShakeCam()
    {
        yield return new WaitForSeconds(0.25f);
        GameMaster.gMaster.ShakeCamera();
        yield return new WaitForSeconds(0.25f);
        GameMaster.gMaster.ShakeCamera();
        yield return new WaitForSeconds(0.25f);
        GameMaster.gMaster.ShakeCamera();
        yield return new WaitForSeconds(0.25f);
        GameMaster.gMaster.ShakeCamera();
        yield return new WaitForSeconds(0.25f);
        GameMaster.gMaster.ShakeCamera();
        yield return new WaitForSeconds(0.25f);
    }

    /// <summary>
    /// Clears every Animator bool except bAngry, which only the Angry branch clears.
    /// </summary>
    void AnimReset()
    {
        anim.SetBool("bIdle", false);
        anim.SetBool("bStatic", false);
        anim.SetBool("bTransform", false);
        anim.SetBool("bDamage", false);
        anim.SetBool("bConfused", false);
    }

    public override void Reset()
    {
        // A zero origPos means Start has not run yet, so the components it caches are fetched
        // first.
        if (origPos == Vector3.zero)
        {
            Start();
        }
        rBody.isKinematic = false;
        transform.GetComponent<Collider>().enabled = true;
        foreach (Collider col in bodyCol)
        {
            col.enabled = false;
        }
        dustCloud.Clear();
        emDust.enabled = true;
        stars.gameObject.SetActive(false);
        mzee.Reset();
        // Re-parents mzee under the torso joint, one unit below it.
        mzee.transform.position = new Vector3(torsoJnt.position.x, torsoJnt.position.y - 1.0f, torsoJnt.position.z);
        mzee.transform.rotation = Quaternion.Euler(0.0f, 90.0f, 0.0f);
        mzee.transform.parent = torsoJnt;
        // Stops everything, MovementChecker included, which OnEnable restarts.
        StopAllCoroutines();
        pulse.gameObject.SetActive(false);

        // Starts with a transform request pending, at full health in phase 1 with the detector
        // off.
        bTransform = true;
        detector.enabled = false;
        iHealth = 3;
        transform.position = origPos;
        bDirectionChange = true;
        bIntro = true;
        bPhase1 = true;
        bPhase2 = false;
        bPhase3 = false;
        rBody.isKinematic = false;
        rBody.velocity = Vector3.zero;
        rBody.useGravity = true;
        transform.GetComponent<Collider>().enabled = true;
        // Leaves the boss inactive, in the fully rolled blend shape with _Body at 0.7.
        transform.gameObject.SetActive(false);
        bForward = false;
        bossSkin.enabled = true;
        bossSkin.SetBlendShapeWeight(0, 100.0f);
        bossSkin.material.SetFloat("_Body", 0.7f);
        spike.gameObject.SetActive(true);
    }

    /// <summary>
    /// ChangeDirection and ReversDirection both set the backward direction; ForwardDirection sets
    /// the forward one.
    /// </summary>
    public void ChangeDirection()
    {
        bForward = false;
    }

    public void ForwardDirection()
    {
        bForward = true;
    }

    public void ReversDirection()
    {
        bForward = false;
    }
}
