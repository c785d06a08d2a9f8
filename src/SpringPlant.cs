/*
 * Launches the player from a spring plant. When an allowed form touches it, Trigger zeroes the
 * player's velocity, turns on the linked ForceVolume and plays the push animation and sound, and
 * may force mega mode. Growable plants start tiny and grow in the Grow coroutine when touched in
 * water form; boss-activated plants grow when a Boss-tagged collider touches them and shrink again
 * after each launch. bGrown and bGrowing stop a second Grow from starting while one is running or
 * done.
 */
using UnityEngine;
using System.Collections;

/*
 * ======================================================================================
 * 
 * DESCRIPTION - This script controls a huge spring-based plant object the player can interact
 *               with in ball form to be launched. Growable plants grow first and can
 *               force mega mode on the player.
 * 
 * ======================================================================================
 */

public class SpringPlant : MonoBehaviour {
    public GameObject activatePart;
    public float fGrowSize;

    public bool bMegaPlant;
    public Color altColor;

    public bool bGrowable;
    bool bGrown;
    bool bGrowing;

    public bool bBossActivated;

    public Animation anim;
    public ForceVolume forceV;
    public AudioClip[] sfx;
    AudioSource aSource;
    public float megaDuration;

    public SkinnedMeshRenderer mat;
    public Transform[] plantParts;

    Vector3 vSize;
    /// <summary>
    /// Read in Awake after the growable shrink, so a growable plant's original size is 0.1 on each
    /// axis.
    /// </summary>
    Vector3 vOrigSize;

    IEnumerator Grow()
    {
        // Set before the loop so that trigger callbacks during growth do not start another Grow.
        bGrowing = true;

        aSource.PlayOneShot(sfx[1], aSource.volume * GameMaster.gMaster.sfxVol);
        activatePart.SetActive(true);

        while (!bGrown)
        {
            foreach (var pPart in plantParts)
            {
                // Each frame covers deltaTime*2 of the remaining gap; at 60 fps that is about 3.3%
                // per frame.
                pPart.localScale = Vector3.Lerp(pPart.localScale, vSize, Time.deltaTime * 2f);
            }

            //if plant is grown, finish routine
            if (plantParts[0].localScale.x > fGrowSize)
            {
                // Only part 0 is checked, so plantParts must be non-empty.
                bGrown = true;
            }
            yield return new WaitForEndOfFrame();
        }
        bGrowing = false;
        // activatePart is shown only while growing.
        activatePart.SetActive(false);
    }

    IEnumerator Shrink()
    {
        //shrink until original size
        while (bGrown)
        {
            for (int i = 0; i < plantParts.Length; i++)
            {
                float fShrinkRate;

                // Part 2 shrinks at half speed and is the part tested for completion, so the other
                // parts are already near original size when it stops. This needs at least three
                // parts.
                if (i == 2)
                {
                    fShrinkRate = 2.5f;
                }
                else
                {
                    fShrinkRate = 5f;
                }
                plantParts[i].localScale = Vector3.Lerp(plantParts[i].localScale, vOrigSize, Time.deltaTime * fShrinkRate);
            }

            //if plant scale equals original size +.01 for buffer, finish the routine
            if (plantParts[2].localScale.x < vOrigSize.x + .01f)
            {
                // Clearing bGrown ends the loop and lets the plant be grown again.
                bGrown = false;
            }
            yield return new WaitForEndOfFrame();
        }
    }

    void Awake()
    {
        aSource = GetComponent<AudioSource>();

        // The target is 0.1 past fGrowSize because a lerp only approaches its goal. With fGrowSize
        // 3 the target is 3.1, so the scale passes 3 after a finite number of frames.
        float fTempSize = fGrowSize + 0.1f;
        vSize = new Vector3(fTempSize, fTempSize, fTempSize);

        if (bMegaPlant)
        {
            mat.material.SetColor("_AltColor", altColor);
        }

        if (bGrowable)
        {
            foreach (var pPart in plantParts)
            {
                // Growable parts start at 0.1 and reach full size only through Grow.
                pPart.localScale = new Vector3(.1f, .1f, .1f);
            }
        }

        vOrigSize = plantParts[0].localScale;
    }

	void OnTriggerEnter(Collider collider)
    {
        if (bBossActivated)
        {
            if (collider.CompareTag("Boss") && !bGrown && !bGrowing)
            {
                // Started by string name, so the method name must match.
                StartCoroutine("Grow");
            }
            else if (collider.CompareTag("Player") && bGrown)
            {
                // Allows forms below 3 or spike, and only while the alt controller is on.
                if (CharAttrib.cAttrib.GetForm() < 3 || CharAttrib.cAttrib.GetForm() == (int)CharState.ALTFORM.SPIKE)
                {
                    if (CharAttrib.cAttrib.AltControllerIsOn())
                    {
                        //do force stuff
                        Trigger(collider);

                        // Shrinks right after the launch, so the boss must grow the plant again
                        // before the next launch.
                        StartCoroutine("Shrink");
                    }
                }
            }
        }
        else
        {
            if (collider.CompareTag("Player") && !bGrowable)
            {
                if (CharAttrib.cAttrib.GetForm() < 3 || CharAttrib.cAttrib.GetForm() == (int)CharState.ALTFORM.SPIKE)
                {
                    if (CharAttrib.cAttrib.AltControllerIsOn())
                    {
                        Trigger(collider);
                    }
                }
            }
            else if (collider.CompareTag("Player") && bGrowable)
            {
                // Water form grows a growable plant; the launch forms work only once it is grown.
                if (CharAttrib.cAttrib.GetForm() == (int)CharState.ALTFORM.WATER && CharAttrib.cAttrib.AltControllerIsOn() && !bGrown && !bGrowing)
                {
                    StartCoroutine("Grow");
                }
                else if (CharAttrib.cAttrib.GetForm() < 3 || CharAttrib.cAttrib.GetForm() == (int)CharState.ALTFORM.SPIKE)
                {
                    if (CharAttrib.cAttrib.AltControllerIsOn() && bGrown)
                    {
                        Trigger(collider);
                    }
                }
            }
        }
	}

    void OnTriggerStay(Collider collider)
    {
        // Repeats the entry checks every physics step. The boss branch here also requires that
        // Push is not playing, and the Player checks allow only forms below 3, not spike.
        if (bBossActivated)
        {
            if (collider.CompareTag("Boss") && !bGrown && !bGrowing)
            {
                StartCoroutine("Grow");
            }
            else if (collider.CompareTag("Player") && bGrown && CharAttrib.cAttrib.GetForm() < 3 && CharAttrib.cAttrib.AltControllerIsOn() && !anim.IsPlaying("Push"))
            {
                //do force stuff
                Trigger(collider);

                StartCoroutine("Shrink");
            }
        }
        else
        {
            if (collider.CompareTag("Player") && !bGrowable)
            {
                if (CharAttrib.cAttrib.GetForm() < 3 && CharAttrib.cAttrib.AltControllerIsOn())
                {
                    Trigger(collider);
                }
            }
            else if (collider.CompareTag("Player") && bGrowable)
            {
                if (CharAttrib.cAttrib.GetForm() == (int)CharState.ALTFORM.WATER && CharAttrib.cAttrib.AltControllerIsOn() && !bGrown && !bGrowing)
                {
                    StartCoroutine("Grow");
                }
                else if (CharAttrib.cAttrib.GetForm() < 3 && CharAttrib.cAttrib.AltControllerIsOn() && bGrown)
                {
                    Trigger(collider);
                }
            }
        }
    }

    void Trigger(Collider collider)
    {
        // While Push plays, repeated trigger calls do nothing, so one launch is not restarted
        // every physics step.
        if (!anim.IsPlaying("Push"))
        {
            // Mega mode is forced only when it is not already on.
            if (bMegaPlant && !CharAttrib.cAttrib.GetMegaMode())
            {
                CharAttrib.cAttrib.ForceMegaMode(megaDuration, bMegaPlant);
            }

            //activate force volume - which is attached as a second trigger to this plant
            forceV.Activate();

            // DisableClamp gets 0.25 here.
            CharAttrib.cAttrib.DisableClamp(.25f);
            // The velocity is zeroed on the collider's own Rigidbody, so the launch force starts
            // from rest.
            collider.GetComponent<Rigidbody>().velocity = Vector3.zero;

            GetComponent<AudioSource>().PlayOneShot(sfx[0], aSource.volume * GameMaster.gMaster.sfxVol);

            anim.Play();
        }
    }

    /// <summary>
    /// Restores the parts' scale instantly. A running Grow or Shrink coroutine is not stopped, and
    /// bGrowing is left as it is.
    /// </summary>
    public void Reset()
    {
        bGrown = false;

        foreach (var pPart in plantParts)
        {
            pPart.localScale = vOrigSize;
        }
    }
}
