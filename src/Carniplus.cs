/*
 * Plays the open or close animation: Neutral and Attack store the target state in bOpen and
 * restart Animate. Animate raises the matching Animator bool for one frame, then clears both
 * bools, so each call fires one transition.
 */
using UnityEngine;
using System.Collections;

public class Carniplus : Enemy 
{
    public Animator anim;

    public bool bOpen;

    private int iCounter;

    public override void Start()
    {
        bOpen = true;
    }

    private IEnumerator Animate()
    {
        // There are two passes, each ending with a frame wait. Pass 0 sets the bool and pass 1
        // clears both. The loop then exits with iCounter at 2.
        while (iCounter < 2)
        {
            if (iCounter == 0)
            {
                if (bOpen)
                {
                    anim.SetBool("Open", true);
                }
                else
                {
                    anim.SetBool("Close", true);
                }
                iCounter += 1;
            }
            else
            {
                anim.SetBool("Open", false);
                anim.SetBool("Close", false);
                iCounter += 1;
            }
            yield return new WaitForEndOfFrame();
        }
    }

    public override void Neutral()
    {
        // The counter must be zeroed before the restart, or Animate's loop condition fails at once
        // and no transition plays.
        iCounter = 0;

        bOpen = false;

        StopCoroutine("Animate");

        StartCoroutine("Animate");
    }

    public override void Attack()
    {
        iCounter = 0;

        bOpen = true;

        StopCoroutine("Animate");

        StartCoroutine("Animate");
    }

    public bool GetStat()
    {
        return bOpen;
    }
}
