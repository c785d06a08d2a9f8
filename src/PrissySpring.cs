/*
 * Drives a walking spring creature through walk, hide, spring, neutralize and revert animations,
 * and slides it along surfaces. Hide, Revert, Spring, Neutral and Reset each set a request flag
 * plus bSwitcher and start AnimationSwitcher, which calls AnimationHandler every frame until the
 * animator's next state matches the request. The Move coroutine and the two collision callbacks
 * share bToggle: landing on a Solid makes the body kinematic and starts Move, and leaving it
 * restores gravity and ends Move. With bStatic set, Awake and Reset go through Static, which hides
 * the creature instead of starting the walk.
 */
using UnityEngine;
using System.Collections;

public class PrissySpring : Enemy
{

    /// <summary>
    /// bGravityOnStatic only matters together with bStatic; it lets a static creature fall under
    /// gravity instead of being frozen in place.
    /// </summary>
    public bool bGravityOnStatic, bStatic;

    public Collider Trigger;

    Vector3 vOrigin;

    public ParticleSystem[] vfx;

    AudioSource aSource;

    public AudioClip[] clips;

    public Transform tPSpring;

    public Animator anim;

    public AnimatorStateInfo nextState;

    public ForceVolume forceV;

    /// <summary>
    /// AnimationHandler clears each request flag once its animation is reached. bDead blocks Hide,
    /// Revert, Spring and Neutral, and bFlip picks the direction for both Turn and Move.
    /// </summary>
    bool bWalk, bHide, bSpring, bNeutralize, bRevert, bSwitcher, bDead, bFlip;
    public bool bTurning, bMove;

    public Rigidbody localRigid;

    Transform localTrans;
    public Collider localCollider;

    void Awake()
    {
        
        vOrigin = transform.position;

        // Set before Static runs, because Static writes localTrans.position.
        localTrans = transform;

        if (bStatic)
        {

            bTurning = false;

            Trigger.enabled = false;

            Static();
        }

        aSource = GetComponent<AudioSource>();
    }

    /// <summary>
    /// Each request starts another copy, so several can run at once; all of them stop when
    /// bSwitcher goes false.
    /// </summary>
    IEnumerator AnimationSwitcher()
    {
        while (bSwitcher)
        {
            AnimationHandler();

            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// Eases tPSpring toward yaw 180 when flipped and toward 0 otherwise. With t = deltaTime*4 at
    /// 60 fps, each frame closes about 6.7% of the remaining angle.
    /// </summary>
    IEnumerator Turn()
    {
        while (bTurning)
        {

            if (bFlip)
            {

                tPSpring.rotation = Quaternion.Slerp(tPSpring.rotation, Quaternion.Euler(new Vector3(0, 180, 0)), Time.deltaTime * 4);
            }
            else
            {

                tPSpring.rotation = Quaternion.Slerp(tPSpring.rotation, Quaternion.Euler(new Vector3(0, 0, 0)), Time.deltaTime * 4);
            }

            yield return new WaitForEndOfFrame();
        }
    }


    /// <summary>
    /// Hands the creature from physics to Move's direct steps; bToggle keeps further contacts from
    /// starting a second Move.
    /// </summary>
    void OnCollisionEnter(Collision collision)
    {

        if (collision.transform.CompareTag("Solid"))
        {
            if (bMove && !bToggle)
            {

                localRigid.isKinematic = true;

                bToggle = true;

                localRigid.useGravity = false;

                StartCoroutine("Move");
            }
        }
    }
    /// <summary>
    /// Clearing bToggle ends Move on its next check, and gravity lets the creature fall.
    /// </summary>
    void OnCollisionExit(Collision collision)
    {

        if (collision.transform.CompareTag("Solid"))
        {

            localRigid.isKinematic = false;

            bToggle = false;


            localRigid.useGravity = true;


        }
    }

    IEnumerator Move()
    {

        while (bToggle)
        {

            if (localRigid.isKinematic)
            {


                if (bFlip)
                {

                    localTrans.position += localTrans.right * Time.deltaTime * fVariable;
                }
                else
                {

                    localTrans.position += -localTrans.right * Time.deltaTime * fVariable;
                }
            }
            else
            {

                // The walk branch of AnimationHandler sets isKinematic to false each frame, so
                // this branch restores it and the slide resumes on the next step.
                localRigid.isKinematic = true;
            }
            yield return new WaitForFixedUpdate();
        }
    }

    /// <summary>
    /// Handles one request per call, in the order walk, hide, spring, neutralize, revert. Until the
    /// next state is the requested one, it keeps setting that bool and applying the request's side
    /// effects. It then clears the bool, the flag and bSwitcher.
    /// </summary>
    void AnimationHandler()
    {

        nextState = anim.GetNextAnimatorStateInfo(0);

        if (bWalk)
        {

            if (nextState.IsName("Walk"))
            {

                anim.SetBool("bWalk", false);

                bWalk = false;


                bSwitcher = false;


            }
            else
            {

                localCollider.enabled = true;

                localRigid.isKinematic = false;




                anim.SetBool("bWalk", true);


            }
        }
        else if (bHide)
        {


            if (nextState.IsName("Hide"))
            {

                anim.SetBool("bHide", false);

                bHide = false;


                bSwitcher = false;


            }
            else
            {

                // A static creature with gravity keeps a live body so it can fall while hidden;
                // otherwise the body is frozen and its collider turned off.
                if (bStatic && bGravityOnStatic)
                {

                    localRigid.isKinematic = false;

                    localCollider.enabled = true;
                }
                else
                {

                    localRigid.isKinematic = true;

                    localCollider.enabled = false;
                }



                forceV.ActivateTrigger();

                anim.SetBool("bHide", true);


            }
        }
        else if (bSpring)
        {


            if (nextState.IsName("Spring"))
            {

                anim.SetBool("bSpring", false);

                bSpring = false;


                bSwitcher = false;


                // bSwitcher is set again in the same call, so the running switcher loop carries on
                // into the walk branch instead of ending.
                if (!bStatic)
                {

                    bWalk = true;

                    bSwitcher = true;
                }
            }
            else
            {

                anim.SetBool("bSpring", true);
            }
        }
        else if (bNeutralize)
        {


            if (nextState.IsName("Neutralize"))
            {

                anim.SetBool("bNeutralize", false);

                bNeutralize = false;


                bSwitcher = false;


            }
            else
            {

                // Set as soon as neutralizing starts, so IsAlive turns false and later requests
                // are ignored.
                bDead = true;


                anim.SetBool("bNeutralize", true);
            }
        }
        else if (bRevert)
        {

            if (nextState.IsName("Revert"))
            {

                anim.SetBool("bRevert", false);

                bRevert = false;


                bSwitcher = false;


            }
            else
            {

                localCollider.enabled = true;

                localRigid.isKinematic = false;



                forceV.DeactivateTrigger();

                anim.SetBool("bRevert", true);


            }
        }
    }
    /// <summary>
    /// A non-static creature goes back to vOrigin with rotation and Z frozen. Move starts directly
    /// with bToggle set, without waiting for a Solid contact. bFlip is kept.
    /// </summary>
    public override void Reset()
    {

        StopCoroutine("Move");

        if (bStatic)
        {

            Static();
        }
        else
        {

            if (!localRigid.isKinematic)
            {

                localRigid.velocity = Vector3.zero;
            }

            foreach (ParticleSystem p in vfx)
            {

                p.gameObject.SetActive(false);
            }

            localRigid.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezeRotationZ | RigidbodyConstraints.FreezePositionZ;



            localTrans.position = vOrigin;

            bMove = true;

            bDead = false;

            bWalk = true;

            bSwitcher = true;

            bNeutralize = false;

            StartCoroutine("AnimationSwitcher");


            forceV.DeactivateTrigger();



            localRigid.useGravity = false;

            bToggle = true;
            StartCoroutine("Move");
        }
    }
    /// <summary>
    /// False once the creature has been neutralized, until Reset.
    /// </summary>
    public override bool IsAlive()
    {
        return !bDead;
    }

    /// <summary>
    /// Clearing bToggle ends Move, and the locked position holds the creature where it stands.
    /// </summary>
    public void Hide()
    {

        if (!bDead)
        {

            bToggle = false;

            bMove = false;

            localRigid.constraints = RigidbodyConstraints.FreezePosition | RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezeRotationZ;



            bHide = true;


            bSwitcher = true;

            StartCoroutine("AnimationSwitcher");
        }
    }

    public void Revert()
    {

        if (!bDead)
        {

            localRigid.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezeRotationZ | RigidbodyConstraints.FreezePositionZ;



            bToggle = true;

            bMove = true;


            bRevert = true;


            bSwitcher = true;

            StartCoroutine("AnimationSwitcher");

            StartCoroutine("Move");
        }
    }

    public void Spring()
    {
        if (!bDead)
        {

            aSource.PlayOneShot(clips[1], (aSource.volume) * GameMaster.gMaster.sfxVol);


            forceV.Activate();


            bSpring = true;


            bSwitcher = true;

            StartCoroutine("AnimationSwitcher");

        }
    }

    public override void Neutral()
    {

        if (!bDead)
        {

            base.Neutral();



            vfx[0].gameObject.SetActive(true);


            aSource.PlayOneShot(clips[0], (aSource.volume) * GameMaster.gMaster.sfxVol);



            bNeutralize = true;


            bSwitcher = true;

            StartCoroutine("AnimationSwitcher");
        }
    }

    /// <summary>
    /// Does nothing for static creatures. It starts Turn only while bTurning is false, then toggles
    /// bFlip, which Turn and Move read on every step.
    /// </summary>
    public override void Flip()
    {

        if (!bStatic)
        {

            if (!bTurning)
            {

                bTurning = true;

                StartCoroutine("Turn");
            }


            if (bFlip)
            {

                bFlip = false;
            }
            else
            {

                bFlip = true;
            }
        }
    }

    /// <summary>
    /// Both branches stop Move and start the hide animation. With gravity, only Y stays free, so
    /// the creature drops from vOrigin; without it, all position is locked. Clearing bDead makes a
    /// static creature alive again after Reset.
    /// </summary>
    void Static()
    {

        if (bStatic && bGravityOnStatic)
        {

            localTrans.position = vOrigin;

            localRigid.useGravity = true;

            bToggle = false;

            bMove = false;

            localRigid.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezeRotationZ;


            localRigid.isKinematic = false;

            bHide = true;


            bSwitcher = true;


            StartCoroutine("AnimationSwitcher");


        }
        else
        {

            bToggle = false;

            bMove = false;

            localRigid.constraints = RigidbodyConstraints.FreezePosition | RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezeRotationZ;



            bHide = true;


            bSwitcher = true;

            StartCoroutine("AnimationSwitcher");
        }

        forceV.ActivateTrigger();



        bDead = false;
    }
}
