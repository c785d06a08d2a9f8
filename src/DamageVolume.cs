/*
 * Trigger that applies an enemy's contact rules to the player and to other objects. The player,
 * body or balloon takes iDamage, unless the player is in mega mode or the spike form with the
 * alternate controller on; then parentEnemy is neutralized instead. A bInvulnerable volume always
 * damages the player. Other tags let a spike switch the volume off, let the volume neutralize
 * other enemies, or let a shadow killer neutralize the parent. Enable and Disable switch both the
 * collider and the flag together.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DamageVolume : MonoBehaviour
{
    public bool bDelayDamage;
    public Enemy parentEnemy;
    public int iDamage;
    public bool bEnemyDamage;
    public bool bEnable;
    public bool bInvulnerable;
    public bool bShadow;
    public bool bNeutralSpike;
    private Collider dCollider;

	void Start ()
    {
        dCollider = transform.GetComponent<Collider>();
        bEnable = true;
	}

    void OnTriggerEnter(Collider collider)
    {
        if (collider.CompareTag("Player") || collider.CompareTag("PlayerBody") || collider.CompareTag("PlayerBalloon"))
        {
            // Does nothing while disabled, or once the player's health is 0 or below.
            if (bEnable && CharAttrib.cAttrib.GetHealth() > 0)
            {
                if (bInvulnerable)
                {
                    if (bDelayDamage)
                    {
                        // The damage still lands after the 0.1 second delay, even if the player
                        // has already left.
                        StartCoroutine("DelayDamage");
                    }
                    else
                    {
                        CharAttrib.cAttrib.UpdateHealth(-iDamage);
                    }
                }
                else if (CharAttrib.cAttrib.GetMegaMode())
                {
                    if(parentEnemy != null)
                    {
                        parentEnemy.Neutral();
                    }
                }
                else if(CharAttrib.cAttrib.GetForm() == (int)CharState.ALTFORM.SPIKE && CharAttrib.cAttrib.AltControllerIsOn())
                {
                    if (parentEnemy != null)
                    {
                        parentEnemy.Neutral();
                    }
                }
                else if (CharAttrib.cAttrib != null && !CharAttrib.cAttrib.GetMegaMode())
                {
                    if (bDelayDamage)
                    {
                        StartCoroutine("DelayDamage");
                    }
                    else
                    {
                        CharAttrib.cAttrib.UpdateHealth(-iDamage);
                    }
                }
            }
        }
        else if (collider.CompareTag("Spike"))
        {
            // Outside the normal form, a spike switches this volume off and calls DeactivateSpike
            // on the player.
            if (bNeutralSpike && !CharAttrib.cAttrib.GetBNormal())
            {
                bEnable = false;
                CharAttrib.cAttrib.DeactivateSpike();
            }
        }
        else if (bEnemyDamage && collider.CompareTag("Enemy"))
        {
            if (collider.gameObject.GetComponent<Enemy>() != null)
            {
                collider.gameObject.GetComponent<Enemy>().Neutral();
            }
        }
        else if (collider.CompareTag("ShadowKiller"))
        {
            // shadow enemy only right now:
            if (bShadow)
            {
                parentEnemy.Neutral();
            }
        }
    }

    public void Enable()
    {
        // dCollider is set in Start, so calling Enable before Start does nothing.
        if (dCollider != null)
        {
            dCollider.enabled = true;
            bEnable = true;
        }
    }

    public void Disable()
    {
        dCollider.enabled = false;
        bEnable = false;
    }

    IEnumerator DelayDamage()
    {
        yield return new WaitForSeconds(.1f);
        CharAttrib.cAttrib.UpdateHealth(-iDamage);
    }

    public bool GetDamageStat()
    {
        return bEnable;
    }
}
