/*
 * Turns an animated enemy to face the player as the player moves around its trigger, and plays
 * reset and idle animations when the player leaves or the enemy is made neutral. The trigger
 * callbacks set one direction or reset flag and bSwitcher, then start AnimationSwitcher.
 * AnimationSwitcher calls AnimationHandler every frame, which holds the matching Animator
 * parameter on until that transition begins. While bSwitcher is true, the enter and stay callbacks
 * start no new turn. bNeutral is set by SetNeutral and cleared by Reset, and it blocks every
 * facing change.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Carrockite : Enemy
{
    public Animator anim;
    /// <summary>
    /// True while a turn or idle transition is in progress. AnimationHandler clears it once the
    /// target transition starts, which also ends the AnimationSwitcher loop.
    /// </summary>
    public bool bSwitcher;

    private AnimatorStateInfo nextState;
    /// <summary>
    /// These flags tell AnimationHandler which transition to request. Callers clear them with
    /// ResetAnim before setting the one they want.
    /// </summary>
    public bool bLeft;
    public bool bRight;
    public bool bIdle;
    public bool bResetLeft;
    public bool bResetRight;
    public bool bRightToLeft;
    public bool bLeftToRight;
    /// <summary>
    /// Set when the player leaves, so that AnimationSwitcher clears all flags after the reset
    /// transition has started.
    /// </summary>
    bool bExit;
    bool bNeutral;

    void OnTriggerEnter(Collider collider)
    {
        // A player with exactly the same x as the enemy matches neither branch, so nothing
        // changes.
        if (collider.CompareTag("Player") && !bNeutral)
        {
            if (collider.transform.position.x < transform.position.x)
            {
                //if left, reset it
                if (!bSwitcher)
                {
                    ResetAnim();
                    bSwitcher = true;
                    bLeft = true;
                    StartCoroutine("AnimationSwitcher");
                }
            }
            else if(collider.transform.position.x > transform.position.x && !bNeutral && !bSwitcher)
            {
                ResetAnim();
                bSwitcher = true;
                bRight = true;
                StartCoroutine("AnimationSwitcher");
            }
        }
    }

    void OnTriggerStay(Collider collider)
    {
        if (collider.CompareTag("Player"))
        {
            // Handles the player crossing to the other side while staying inside. A new turn
            // starts only after the previous one has finished, because bSwitcher must be false.
            if (bRight)
            {
                if (collider.transform.position.x < transform.position.x && !bNeutral && !bSwitcher)
                {
                    ResetAnim();
                    bSwitcher = true;
                    bLeft = true;
                    StartCoroutine("AnimationSwitcher");
                }
            }
            else if (bLeft)
            {
                if (collider.transform.position.x > transform.position.x && !bNeutral && !bSwitcher)
                {
                    ResetAnim();
                    bSwitcher = true;
                    bRight = true;
                    StartCoroutine("AnimationSwitcher");
                }
            }
            else
            { 
                // No side has been chosen yet, for example after an idle, so this case behaves
                // like OnTriggerEnter.
                if (collider.transform.position.x < transform.position.x && !bNeutral)
                {
                    //if left, reset it
                    if (!bSwitcher)
                    {
                        ResetAnim();
                        bSwitcher = true;
                        bLeft = true;
                        StartCoroutine("AnimationSwitcher");
                    }
                }
                else if (collider.transform.position.x > transform.position.x && !bNeutral && !bSwitcher)
                {
                    ResetAnim();
                    bSwitcher = true;
                    bRight = true;
                    StartCoroutine("AnimationSwitcher");
                }
            }
        }
    }

    void OnTriggerExit(Collider collider)
    {
        if (collider.CompareTag("Player"))
        {
            // Starts the reset animation for the side currently faced. bExit makes
            // AnimationSwitcher clear the flags once that animation has started.
            if (bLeft && !bNeutral)
            {
                bSwitcher = true;
                bExit = true;
                ResetAnim();
                bResetLeft = true;
                StartCoroutine("AnimationSwitcher");
            }
            else if (bRight && !bNeutral)
            {
                bSwitcher = true;
                bExit = true;
                ResetAnim();
                bResetRight = true;
                StartCoroutine("AnimationSwitcher");
            }
            else if(bIdle)
            {
                // While neutral and idling, leaving the trigger stops the idle loop and clears the
                // flags.
                bSwitcher = false;
                ResetAnim();
            }
        }
    }

    IEnumerator AnimationSwitcher()
    {
        // Polls once per frame until AnimationHandler sees the requested transition and clears
        // bSwitcher.
        while(bSwitcher)
        {
            AnimationHandler();
            yield return new WaitForEndOfFrame();
        }
        if (bExit)
        {
            bExit = false;
            ResetAnim();
        }
    }

    void AnimationHandler()
    {
        // Only the first set flag is handled, in this order: bIdle, bResetLeft, bResetRight,
        // bRightToLeft, bLeftToRight, bLeft, bRight. Each branch keeps its Animator bool true
        // until layer 0's next state is the target. It then sets the bool back to false so the
        // transition does not fire again.
        nextState = anim.GetNextAnimatorStateInfo(0);
        if (bIdle)
        {
            if (nextState.IsName("Idle"))
            {
                // The bIdle field itself stays set; only the Animator parameter is turned off.
                anim.SetBool("bIdle", false);
                bSwitcher = false;
            }
            else
            {
                anim.SetBool("bIdle", true);
            }
        }
        else if (bResetLeft)
        {
            if (nextState.IsName("ResetLeftIdle"))
            {
                anim.SetBool("bResetLeft", false);
                bResetLeft = false;
                bSwitcher = false;
            }
            else
            {
                anim.SetBool("bLeft", false);
                anim.SetBool("bRight", false);
                anim.SetBool("bResetLeft", true);
            }
        }
        else if (bResetRight)
        {
            if (nextState.IsName("ResetRightIdle"))
            {
                anim.SetBool("bResetRight", false);
                bResetRight = false;
                bSwitcher = false;
            }
            else
            {
                anim.SetBool("bLeft", false);
                anim.SetBool("bRight", false);
                anim.SetBool("bResetRight", true);
            }
        }
        else if (bRightToLeft)
        {
            if (nextState.IsName("ResetRight"))
            {
                anim.SetBool("bRightToLeft", false);
                bRightToLeft = false;
                bSwitcher = false;
            }
            else
            {
                anim.SetBool("bRightToLeft", true);
            }
        }
        else if (bLeftToRight)
        {
            if (nextState.IsName("ResetLeft"))
            {
                anim.SetBool("bLeftToRight", false);
                bLeftToRight = false;
                bSwitcher = false;
            }
            else
            {
                anim.SetBool("bLeftToRight", true);
            }
        }
        else if (bLeft)
        {
            if(nextState.IsName("LookLeft"))
            {
                anim.SetBool("bLeft", false);
                bSwitcher = false;
            }
            else
            {
                anim.SetBool("bLeft", true);
            }
        }
        else if (bRight)
        {
            if (nextState.IsName("LookRight"))
            {
                anim.SetBool("bRight", false);
                bSwitcher = false;
            }
            else
            {
                anim.SetBool("bRight", true);
            }
        }
    }

    /// <summary>
    /// Clears only the script flags and leaves every Animator parameter as it is.
    /// </summary>
    void ResetAnim()
    {
        bLeft = false;
        bRight = false;
        bResetLeft = false;
        bResetRight = false;
        bRightToLeft = false;
        bLeftToRight = false;
        bIdle = false;
    }

    public override void Reset()
    {
        // Clears every Animator parameter except bIdle, which the idle branch turns off itself. It
        // then plays idle with facing changes allowed again.
        anim.SetBool("bResetLeft", false);
        anim.SetBool("bResetRight", false);
        anim.SetBool("bRightToLeft", false);
        anim.SetBool("bLeftToRight", false);
        anim.SetBool("bRight", false);
        anim.SetBool("bLeft", false);
        ResetAnim();
        bNeutral = false;
        bSwitcher = true;
        bIdle = true;
        StartCoroutine("AnimationSwitcher");
    }

    public void SetNeutral()
    {
        // ResetAnim is not called here, so a direction flag may still be set. bIdle is checked
        // first in AnimationHandler, so idle wins over it.
        bNeutral = true;
        bSwitcher = true;
        bIdle = true;
        StartCoroutine("AnimationSwitcher");
    }
}
