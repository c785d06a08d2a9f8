/*
 * Drives a rolling hazard that hurts the player on contact and can be shattered by the player. It
 * plays impact and rolling sounds, freezes while the game is paused and expires after a set time.
 * Start launches two loops: TimeToKill counts unpaused seconds up to iVariable, and DetectPause
 * follows GameMaster's pause flag, storing and restoring the body's motion and sound. The
 * collision and trigger callbacks share the damage rules in EvalDamage and mark the object dead
 * through bDeath. Objects with bStay are hidden rather than destroyed, so Reset can return them to
 * where they started.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DamageEnemy : Enemy
{
    public bool bStay;
    private bool bDeath;
    private bool bHit;
    private bool bZeroVol;
    private AudioSource aSource;
    public Rigidbody rBody;
    public AudioClip clip;
    public AudioClip rollingWood;
    public AudioClip rollingWoodDrop;
    int count;
    public bool bAlwaysActive;
    public bool bAlwaysAlive;
    public bool bWaterImmune;
    private bool bPause;
    /// <summary>
    /// When true, a player in mega mode or in the active spike form shatters this object instead of
    /// taking damage.
    /// </summary>
    public bool bMegaFriendly;
    bool bGravity;
    public Transform particles;
    public MeshRenderer mesh;
    private Vector3 cacheVelocity;
    public Rotator rRotator;
    private float timer;
    private Vector3 originalPos;
    private Transform localTrans;

    void Awake()
    {
        localTrans = transform;
        // Kept objects remember their start position for Reset. All others are moved under the
        // object tagged SpawnContainer.
        if (bStay)
        {
            originalPos = transform.position;
        }
        else
        {
            transform.parent = GameObject.FindGameObjectWithTag("SpawnContainer").transform;
        }
    }

    public override void Start()
    {
        rBody = transform.GetComponent<Rigidbody>();
        timer = 0f;
        aSource = GetComponent<AudioSource>();
        if (!bAlwaysAlive)
        {
            StartCoroutine("TimeToKill");
        }
        StartCoroutine("DetectPause");
    }

    IEnumerator TimeToKill()
    {
        // iVariable is the lifetime in whole seconds of unpaused time. The timer is set back to
        // zero rather than reduced by one, so any time past one second is dropped. With iVariable
        // 3, the object lasts a little over three unpaused seconds.
        while (count < iVariable)
        {
            yield return new WaitForEndOfFrame();
            if (!bPause)
            {
                timer += Time.deltaTime;
                if(timer > 1.0f)
                {
                    timer = 0f;
                    count++;
                }
            }
        }
        if (bStay)
        {
            gameObject.SetActive(false);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    void OnCollisionEnter(Collision collision)
    {
        // Setting full volume on any contact means the drop clip plays at the effects volume
        // alone.
        GetComponent<AudioSource>().volume = 1f;
        // bHit limits the drop sound to once per 0.4 seconds, and ImpactAudioDelay clears it.
        if(!bHit)
        {
            bHit = true;
            aSource.PlayOneShot(rollingWoodDrop, aSource.volume * GameMaster.gMaster.sfxVol);
            StartCoroutine("ImpactAudioDelay");
        }
        if (collision.transform.CompareTag("Player") && !bDeath)
        {
            // The spike form or mega mode shatters the object; otherwise the player takes damage.
            // After a shatter, bDeath makes every later player contact do nothing.
            if (bMegaFriendly)
            {
                if (CharAttrib.cAttrib.GetForm() == (int)CharState.ALTFORM.SPIKE && CharAttrib.cAttrib.AltControllerIsOn())
                {
                    Neutral();
                    aSource.PlayOneShot(clip, aSource.volume * GameMaster.gMaster.sfxVol);
                    bDeath = true;
                    mesh.GetComponent<Renderer>().enabled = false;
                    particles.gameObject.SetActive(true);
                    Destroy(this, 2f);
                }
                else if (!CharAttrib.cAttrib.GetMegaMode())
                {
                    EvalDamage();
                }
                else
                {
                    Neutral();
                    aSource.PlayOneShot(clip, aSource.volume * GameMaster.gMaster.sfxVol);
                    bDeath = true;
                    mesh.GetComponent<Renderer>().enabled = false;
                    particles.gameObject.SetActive(true);
                    Destroy(this, 2f);
                }
            }
            else
            {
                EvalDamage();
            }
        }
    }

    void OnCollisionExit()
    {
        // Mutes the source 0.3 seconds after a contact ends. OnTriggerStay inside a Solid sets the
        // volume back to 1.
        if (!bZeroVol)
        {
            StartCoroutine("VolumeDelay");
        }
    }

    void OnTriggerEnter(Collider collider)
    {
        if (collider.CompareTag("Player") && !bDeath)
        {
            if (bMegaFriendly)
            {
                // Same rules as OnCollisionEnter, except that Neutral is not called.
                if (CharAttrib.cAttrib.GetForm() == (int)CharState.ALTFORM.SPIKE && CharAttrib.cAttrib.AltControllerIsOn())
                {
                    aSource.PlayOneShot(clip, aSource.volume * GameMaster.gMaster.sfxVol);
                    bDeath = true;
                    mesh.GetComponent<Renderer>().enabled = false;
                    particles.gameObject.SetActive(true);
                    Destroy(this, 2f);
                }
                else if (!CharAttrib.cAttrib.GetMegaMode())
                {
                    EvalDamage();
                }
                else
                {
                    aSource.PlayOneShot(clip, aSource.volume * GameMaster.gMaster.sfxVol);
                    bDeath = true;
                    mesh.GetComponent<Renderer>().enabled = false;
                    particles.gameObject.SetActive(true);
                    Destroy(this, 2f);
                }
            }
            else
            {
                EvalDamage();
            }
        }
        else if (collider.CompareTag("Solid"))
        {
            // Rolling over a Solid starts the looping rolling clip.
            aSource.enabled = true;
            aSource.loop = true;
            aSource.clip = rollingWood;
            aSource.Play();
        }
    }

    void OnTriggerStay(Collider collider)
    {
        // Runs every physics step while the player is inside, so EvalDamage can take health again
        // and again. When bMegaFriendly is set, only mega mode spares the player here.
        if (collider.CompareTag("Player") && !bDeath)
        {
            if (bMegaFriendly)
            {
                if (!CharAttrib.cAttrib.GetMegaMode())
                {
                    EvalDamage();
                }
            }
            else
            {
                EvalDamage();
            }
        }
        else if (collider.CompareTag("Solid"))
        {
            aSource.volume = 1f;
        }
    }

    void EvalDamage()
    {
        // The normal form loses 2 health. Otherwise, with the alternate controller on, damage
        // applies only if bWaterImmune is set and the form is not WATER. Every other case does no
        // damage.
        if (CharAttrib.cAttrib.GetBNormal())
        {
            CharAttrib.cAttrib.UpdateHealth(-2);
        }
        else if (bWaterImmune && CharAttrib.cAttrib.GetForm() != (int)CharState.ALTFORM.WATER && CharAttrib.cAttrib.AltControllerIsOn())
        {
            CharAttrib.cAttrib.UpdateHealth(-2);
        }
    }

    IEnumerator VolumeDelay()
    {
        yield return new WaitForSeconds(.3f);
        aSource.volume = 0f;
        bZeroVol = false;
    }

    IEnumerator ImpactAudioDelay()
    {
        yield return new WaitForSeconds(.4f);
        bHit = false;
    }

    IEnumerator DetectPause()
    {
        while (true)
        {
            // On entering pause, the body's velocity and gravity setting are stored. Very high
            // drag then stops the body, and the audio is paused.
            if (GameMaster.gMaster.bPause && !bPause)
            {
                cacheVelocity = rBody.velocity;
                bPause = true;
                rBody.drag = 1000f;
                if (rBody.useGravity)
                {
                    bGravity = true;
                }
                else
                {
                    bGravity = false;
                }
                aSource.Pause();
            }
            else if (!GameMaster.gMaster.bPause && bPause)
            {
                // On leaving pause, drag returns to 1 and gravity is turned back on if it was on
                // before. Audio resumes, and the stored velocity is applied as an impulse, which
                // changes velocity by that vector divided by the body's mass.
                bPause = false;
                rBody.drag = 1f;
                if (bGravity)
                {
                    rBody.useGravity = true;
                }
                aSource.Play();
                rBody.AddForce(cacheVelocity, ForceMode.Impulse);
            }
            // The pause flag is checked once per physics step.
            yield return new WaitForFixedUpdate();
        }
    }

    public override void Reset()
    {
        // Only kept objects are reset. Hiding stops their loops, so Start launches them again with
        // a fresh timer.
        if (bStay)
        {
            localTrans.position = originalPos;
            localTrans.gameObject.SetActive(true);
            rRotator.Resume();
            // Hiding stopped the lifetime and pause loops; they start again with a new lifetime.
            StopCoroutine("TimeToKill");
            StopCoroutine("DetectPause");
            count = 0;
            Start();
        }
    }
}
