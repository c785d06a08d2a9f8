/*
 * Variant of PrissyBell tied to a PowerGelStealer and an aura effect. Start begins moving left and
 * mirrors the model when positionDir is negative. Neutral disables the stealer and swaps to the
 * neutral mesh, making the body a kinematic trigger. Resume and Reset undo this. AnimationHandler
 * drives the Walk and Attack bools.
 */
using UnityEngine;

public class PrissyStealer : PrissyBell {

    public ParticleSystem aura;

    public PowerGelStealer pStealer;

    public override void Start()
    {

        anim = transform.GetComponent<Animator>();

        direction = new Vector3(-1, 0, 0);

        origPOS = transform.position;

        bMove = true;

        GetComponent<Rigidbody>().drag = 1;

        StartCoroutine("Moving");



        // A negative positionDir mirrors the model by negating the X scale; for example, a scale
        // of (1,1,1) becomes (-1,1,1).
        if (positionDir < 0)
        {

            transform.localScale = new Vector3(transform.localScale.x * -1, transform.localScale.y, transform.localScale.z);

        }
        else
        {

            transform.localScale = new Vector3(transform.localScale.x, transform.localScale.y, transform.localScale.z);
        }
    }

    public override void Reset()
    {

        pStealer.Reset();

        aura.gameObject.SetActive(true);

        // Sends Enable to this object and its children; DontRequireReceiver avoids an error when
        // none has that method.
        transform.gameObject.BroadcastMessage("Enable", SendMessageOptions.DontRequireReceiver);



        transform.position = origPOS;

        transform.GetComponent<Collider>().isTrigger = false;
        transform.GetComponent<Rigidbody>().isKinematic = false;



        bNeutralized = false;

        ResetAnim();
        bNormal = true;

        // bNeutralized was just cleared, so Resume always runs its full body here.
        Resume();
    }

    public override void Resume()
    {

        if (!bNeutralized)
        {

            pStealer.Reset();

            bNormal = true;

            bSleep = false;

            bMove = true;

            transform.GetComponent<Collider>().isTrigger = false;

            GetComponent<Rigidbody>().isKinematic = false;

            GetComponent<Rigidbody>().useGravity = true;



            // Sets the first blend shape of the neutral mesh back to weight 0 before that mesh is
            // hidden.
            neutralForm.SetBlendShapeWeight(0, 0);

            neutralForm.GetComponent<Renderer>().enabled = false;

            normalForm.GetComponent<Renderer>().enabled = true;

        }
    }

    public override void Neutral()
    {

        if (!bNeutralized)
        {

            pStealer.Disable();

            aura.gameObject.SetActive(false);
            transformAura.gameObject.SetActive(true);

            GetComponent<AudioSource>().Play();

            bNeutralized = true;


            bMove = false;

            GetComponent<Rigidbody>().isKinematic = true;

            GetComponent<Rigidbody>().useGravity = false;

            transform.GetComponent<Collider>().isTrigger = true;


            normalForm.GetComponent<Renderer>().enabled = false;

            neutralForm.GetComponent<Renderer>().enabled = true;





            StartCoroutine("Moving");

        }
    }

    public override void AnimationHandler()
    {

        nextState = anim.GetNextAnimatorStateInfo(0);


        // bNormal is checked before bAttack. Each bool stays set until the animator's next state
        // matches, and then the flag and the bool are cleared.
        if (bNormal)
        {

            if (nextState.IsName("Walk"))
            {

                bNormal = false;

                anim.SetBool("Walk", false);
            }
            else
            {

                ResetAnim();

                anim.SetBool("Walk", true);
            }
        }
        else if (bAttack)
        {

            if (nextState.IsName("Attack"))
            {

                bAttack = false;

                anim.SetBool("Attack", false);
            }
            else
            {

                ResetAnim();

                anim.SetBool("Attack", true);
            }
        }
    }

    /// <summary>
    /// Stops movement and turns the body into a kinematic trigger, then lets AnimationHandler play
    /// Attack.
    /// </summary>
    public override void Attack()
    {

        GetComponent<Rigidbody>().isKinematic = true;
        transform.GetComponent<Collider>().isTrigger = true;

        bMove = false;

        bAttack = true;
    }
}
