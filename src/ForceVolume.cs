/*
 * Pushes the player's rigidbody while a Player or PlayerBalloon collider stays inside this
 * trigger. Start fixes the push direction once. Each physics step with bActive set, the GameMaster
 * side effects run, then only the first matching form branch adds force: all forms, balloon,
 * ball/spike, then normal. The ball and normal branches can also require a minimum speed. Exiting
 * restores gravity and the run flag, may restore the default form, and turns the volume off unless
 * bAlwaysOn; a SpringPlant calls Activate to turn it back on.
 */
using UnityEngine;

/*
 * ======================================================================================
 * 
 * DESCRIPTION - Works like a directional wind, pushing or sucking in a direction based
 *               on conditionals like: balls only, ball or balloon form only, min velocity
 *               playerform conditions, or actual crazy directional wind effect
 * 
 * ======================================================================================
 */

public class ForceVolume : MonoBehaviour {
    public float fForceStrength;
    public Transform target;
    public Vector3 forceDirection;

    public bool bBallOnly;
    public bool bBalloon;
    public bool bSpike;
    public bool bNormal;
    public bool bAllForms;

    public float fMinVelocity;

    /// <summary>
    /// Set only in Start, so moving the target later does not change the push. A target gives a
    /// unit vector, while forceDirection is used as-is: (0,2,0) with strength 10 pushes with 20.
    /// </summary>
    Vector3 direction;

    /// <summary>
    /// True only when fMinVelocity is above zero after Start clamps it.
    /// </summary>
    bool bMinVelocity;

    public bool bActive;
    public bool bDisableGravity;
    public bool bAlwaysOn;

    public bool bLocalUp;

    public bool bDisableRun;
    public bool bRun;                 //forces run on after force volume interaction

    public bool bSpringPlant;

    Collider localTrigger;

    void Start()
    {
        // Cached for ActivateTrigger and DeactivateTrigger, which skip the call when no Collider
        // was found.
        localTrigger = transform.GetComponent<Collider>();

        if (target != null)
        {
            // Example: the volume at (0,0,0) and the target at (0,5,0) give (0,1,0), so
            // fForceStrength alone sets the size of the force.
            direction = Vector3.Normalize(target.position - transform.position);
        }
        else
        {
            direction = forceDirection;
        }

        // A negative minimum is clamped to 0, which leaves the speed gate off; -3 becomes 0 and
        // bMinVelocity stays false.
        if (fMinVelocity < 0) { fMinVelocity = 0; }
        if (fMinVelocity > 0) { bMinVelocity = true; }
    }

    void OnTriggerStay(Collider collider)
    {
        // Balloon-tagged colliders are accepted here and in OnTriggerExit.
        if (collider.CompareTag("Player") || collider.CompareTag("PlayerBalloon"))
        {
            // With bActive false, none of the GameMaster side effects below run and no force is
            // applied.
            if (bActive)
            {
                if (bSpringPlant)
                {
                    GameMaster.gMaster.SpringPlantGroundDelay();
                }

                if (bDisableRun)
                {
                    GameMaster.gMaster.DisableRun();
                }

                if (bDisableGravity)
                {
                    GameMaster.gMaster.DisablePlayerGrav();
                }

                if (bRun)
                {
                    GameMaster.gMaster.RunOn();
                }

                // The branches are checked in order and only the first match runs. bAllForms wins
                // over the others, but while wall sliding control falls through to the balloon,
                // ball and normal checks.
                if (bAllForms && !GameMaster.gMaster.WallSlideStat())
                {
                    GameMaster.gMaster.ForceRunOffEnabled();
                    GameMaster.gMaster.GetCharRBody().AddForce(direction * fForceStrength);
                }
                else if (bBalloon && CharAttrib.cAttrib.GetForm() == (int)CharState.ALTFORM.BALLOON && CharAttrib.cAttrib.AltControllerIsOn())
                {
                    GameMaster.gMaster.ForceRunOffEnabled();
                    GameMaster.gMaster.GetCharRBody().AddForce(direction * fForceStrength);
                }
                else if (bBallOnly || bSpike)
                {
                    // Forms below 3 with the alt controller on get pushed. Any other form turns
                    // the volume off, and it stays off until Activate is called again.
                    if (CharAttrib.cAttrib.GetForm() < 3 && CharAttrib.cAttrib.AltControllerIsOn())
                    {
                        if (bMinVelocity)
                        {
                            // The speed is read from the entering collider's own Rigidbody, while
                            // the force goes to GetCharRBody. The comparison is strict, so a speed
                            // equal to fMinVelocity gets no push.
                            if (collider.transform.GetComponent<Rigidbody>().velocity.magnitude > fMinVelocity)
                            {
                                CharAttrib.cAttrib.DisableClamp();
                                // transform.up is read every step, so rotating the volume
                                // redirects the push; direction is ignored in this case.
                                if (bLocalUp)
                                {
                                    GameMaster.gMaster.GetCharRBody().AddForce(transform.up * fForceStrength);
                                }
                                else
                                {
                                    GameMaster.gMaster.GetCharRBody().AddForce(direction * fForceStrength);
                                }
                            }
                        }
                        else
                        {
                            CharAttrib.cAttrib.DisableClamp();
                            if (bLocalUp)
                            {
                                GameMaster.gMaster.GetCharRBody().AddForce(transform.up * fForceStrength);
                            }
                            else
                            {
                                GameMaster.gMaster.GetCharRBody().AddForce(direction * fForceStrength);
                            }
                        }
                    }
                    else
                    {
                        //spike ball off force
                        Deactivate();
                    }
                }
                else if (bNormal)
                {
                    // The speed gate applies only when CharAttrib's bNormal is also true.
                    // Otherwise, including when bMinVelocity is false, the push is applied
                    // unconditionally.
                    if (bMinVelocity && CharAttrib.cAttrib.bNormal)
                    {
                        if (collider.transform.GetComponent<Rigidbody>().velocity.magnitude > fMinVelocity)
                        {
                            CharAttrib.cAttrib.DisableClamp();
                            if (bLocalUp)
                            {
                                GameMaster.gMaster.GetCharRBody().AddForce(transform.up * fForceStrength);
                            }
                            else
                            {
                                GameMaster.gMaster.GetCharRBody().AddForce(direction * fForceStrength);
                            }
                        }
                    }
                    else
                    {
                        CharAttrib.cAttrib.DisableClamp();
                        if (bLocalUp)
                        {
                            GameMaster.gMaster.GetCharRBody().AddForce(transform.up * fForceStrength);
                        }
                        else
                        {
                            GameMaster.gMaster.GetCharRBody().AddForce(direction * fForceStrength);
                        }
                    }
                }
            }
        }
    }

    void OnTriggerExit(Collider collider)
    {
        if (collider.CompareTag("Player") || collider.CompareTag("PlayerBalloon"))
        {
            CharAttrib.cAttrib.ForceVolumeExit();

            // The default form is restored only when the right trigger is not held.
            if (!GameMaster.gMaster.GetRightTriggerStat())
            {
                CharAttrib.cAttrib.ActivateDefaultForm();
            }

            if (bDisableGravity)
            {
                GameMaster.gMaster.EnablePlayerGrav();
            }

            // Volumes without bAlwaysOn need Activate again before they push.
            if (!bAlwaysOn)
            {
                Deactivate();
            }

            // Gravity is switched on here whether or not bDisableGravity was set.
            GameMaster.gMaster.GetCharRBody().useGravity = true;

            GameMaster.gMaster.ForceRunOffDisabled();
        }
	}

    /// <summary>
    /// Only sets the flag that OnTriggerStay checks; the trigger collider itself is handled by
    /// ActivateTrigger.
    /// </summary>
    public void Activate()
    {
        bActive = true;
    }

    public void Deactivate()
    {
        bActive = false;
    }

    /// <summary>
    /// Enables the collider so trigger callbacks fire at all, independently of bActive.
    /// </summary>
    public void ActivateTrigger()
    {
        if (localTrigger != null)
        {
            localTrigger.enabled = true;
        }
    }

    public void DeactivateTrigger()
    {
        if (localTrigger != null)
        {
            localTrigger.enabled = false;
        }
    }
}
