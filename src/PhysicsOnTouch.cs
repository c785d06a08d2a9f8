/*
 * Holds a rigidbody in place until the player touches it, then after fVariable seconds lets it
 * fall under gravity, with sound either as a one-shot for a falling block or as a looped clip
 * faded in from silence. Touches start DelayPhysics, which releases the body and picks the audio
 * coroutine; Reset puts the body back, and a hard reset also re-arms it after AltFunction has
 * switched it off.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(Rigidbody))]
public class PhysicsOnTouch : Enemy {

    public GameObject[] special;
  
    public bool bVelocity = false;
    public bool bFallingBlock = false;

    public AudioClip sfx;
    public AudioSource aSource;

    Vector3 origPos;

    public bool bEnable;

    bool bDelay = true;

    float targetVolume;

    void Awake()
    {
        if(aSource != null && !bFallingBlock)
        {
            aSource.loop = true;
            // The fade target is the global effects volume times the source's set volume, e.g. 0.5
            // × 0.8 = 0.4, and the source then starts at zero.
            targetVolume = GameMaster.gMaster.sfxVol * aSource.volume;
            aSource.volume = 0;
        }
        bEnable = true;
        bToggle = true;
        origPos = transform.position;
        bDelay = true;
    }

    public override void Start()
    {
        // Only vertical movement is left free, so a released body drops straight down.
        GetComponent<Rigidbody>().constraints = 
            RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation;

        GetComponent<Rigidbody>().drag = 2;
        GetComponent<Rigidbody>().isKinematic = true;
        GetComponent<Rigidbody>().useGravity = true;
    }

    void OnCollisionEnter(Collision collision)
    {
        if(bToggle && bEnable)
        {
            if(collision.transform.CompareTag("Player"))
            {
                // Each touch starts another DelayPhysics, so several may be waiting at once; Reset
                // stops every coroutine of that name.
                StartCoroutine("DelayPhysics");
            }
        }
        else if(collision.transform.CompareTag("Player") && bEnable)
        {
            GetComponent<Rigidbody>().isKinematic = false;
        }
    }

    void OnTriggerEnter(Collider collider)
    {
        if(bToggle && bEnable)
        {
            if (collider.transform.CompareTag("Player"))
            {
                StartCoroutine("DelayPhysics");
            }
        }
        else if(collider.transform.CompareTag("Player") && bEnable)
        {
            GetComponent<Rigidbody>().isKinematic = false;
        }
    }

    public override void Reset()
    {
        // A drop still waiting on its delay is called off.
        StopCoroutine("DelayPhysics");

        if(GameMaster.gMaster.bHardReset)
        {
            bEnable = true;

            bToggle = true;

            bDelay = true;

            if (special.Length > 0)
                ResetSpecial();
        }

        // Both branches make the body kinematic again; only when bToggle is still set does it also
        // return to its starting position.
        if (bToggle)
        {
            transform.position = origPos;
            GetComponent<Rigidbody>().isKinematic = true;
        }
        else
            GetComponent<Rigidbody>().isKinematic = true;

        if (aSource != null)
            aSource.Stop();
    }

    IEnumerator DelayPhysics()
    {
        if(bDelay)
        {
            yield return new WaitForSeconds(fVariable);

            GetComponent<Rigidbody>().isKinematic = false;
            GetComponent<Rigidbody>().useGravity = true;
            
            if(bVelocity)
            {
                StartCoroutine("AudioVelocity");
            }
            if(bFallingBlock)
            {
                aSource.PlayOneShot(sfx, GameMaster.gMaster.sfxVol);
            }
            else if (aSource != null)
            {
                StartCoroutine("FadeInAudio");
            }
        }
    }

    IEnumerator AudioVelocity()
    {
        yield return new WaitForSeconds(1.0f);
        // Waits a second so the body has begun moving, then until it is at rest, stops the sound
        // and plays the one-shot; the second loop then exits at once, since zero speed is not
        // above 1.
        while (GetComponent<Rigidbody>().velocity.magnitude > 0)
        {
            yield return new WaitForFixedUpdate();
        }

        aSource.Stop();

        if (bVelocity)
        {
            while (GetComponent<Rigidbody>().velocity.magnitude > 1)
            {
                yield return new WaitForFixedUpdate();
            }
            aSource.PlayOneShot(sfx, GameMaster.gMaster.sfxVol);
        }
    }

    IEnumerator FadeInAudio()
    {
        aSource.Play();
        while(aSource.volume < targetVolume)
        {
            // Volume rises by one per second of frame time and may overshoot the target by up to
            // one frame's step.
            aSource.volume += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
    }

    IEnumerator StopPhysics()
    {
        yield return new WaitForSeconds(3.0f);
        GetComponent<Rigidbody>().isKinematic = false;
        GetComponent<Rigidbody>().velocity = Vector3.zero;
        GetComponent<Rigidbody>().isKinematic = true;

        StartCoroutine("AudioFadeOut");
    }

    public override void AltFunction()
    {
        // Stops every coroutine on this object, including the fades, and leaves touches ignored
        // until a hard reset sets bEnable again.
        StopAllCoroutines();
        bToggle = false;
        
        bEnable = false;
        bDelay = true;

    }

    IEnumerator AudioFadeOut()
    {
        while (aSource.volume > 0)
        {
            aSource.volume -= Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
        aSource.Stop();
    }

    public override void Stop()
    {
        GetComponent<Rigidbody>().isKinematic = false;
        GetComponent<Rigidbody>().velocity = Vector3.zero;
        GetComponent<Rigidbody>().isKinematic = true;

        if (aSource != null)
            aSource.Stop();
    }

    void ResetSpecial()
    {
        for (int i = 0; i < special.Length; i++)
            special[i].SetActive(false);
    }

}
