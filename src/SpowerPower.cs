/*
 * Seed pickup that gives the player one of four alternate forms, water, spike, balloon or magnet,
 * chosen by which flag is set. After one fixed step, DelayedStart hides the seed meshes and then
 * either activates the seed or shows it dead. A standalone seed decides from bAlive, and any other
 * seed from the save state of a fixed level for its form. Activate(int) turns on the aura and
 * colour and shows the matching seed mesh under the holder mrSeeds[4], while Deactivate returns
 * the seed to the dead look. While the seed is alive, touching it sets the player's form through
 * CharAttrib.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpowerPower : MonoBehaviour {

    public bool bStandalone;

    /// <summary>
    /// Standalone seeds read this in DelayedStart to choose between alive and dead; Activate and
    /// Deactivate set it, and it gates OnTriggerEnter.
    /// </summary>
    public bool bAlive;

    public bool bWater;
    public bool bSpike;
    public bool bBalloon;
    public bool bMagnetic;

    /// <summary>
    /// Indices 0 to 3 hold the water, spike, balloon and magnet meshes, and index 4 holds the
    /// holder they are parented to, whose Animation plays.
    /// </summary>
    public Transform[] mrSeeds;

    public MeshRenderer auraMesh;

    public Material alive;
    public Material dead;

    public ParticleSystem aura;
    /// <summary>
    /// Cached in DelayedStart; setting enabled on it changes the aura particle system.
    /// </summary>
    ParticleSystem.EmissionModule em;

    // Use this for initialization
    void Start () {
        StartCoroutine("DelayedStart");
    }

    IEnumerator DelayedStart()
    {
        yield return new WaitForFixedUpdate();

        em = aura.emission;

        // Hides seed meshes 0 through Length-2, and Activate then shows only the one that applies.
        Reset();

        if (!bStandalone)
        {
            // Each form unlocks from a fixed save slot: 16 for water, 26 spike, 35 balloon and 45
            // magnet; the first flag that is both set and unlocked wins.
            if (bWater && GameMaster.gMaster.gameSave.gameInfo[16].bComplete)
            {
                Activate(1);
            }
            else if (bSpike && GameMaster.gMaster.gameSave.gameInfo[26].bComplete)
            {
                Activate(2);
            }
            else if (bBalloon && GameMaster.gMaster.gameSave.gameInfo[35].bComplete)
            {
                Activate(3);
            }
            else if (bMagnetic && GameMaster.gMaster.gameSave.gameInfo[45].bComplete)
            {
                Activate(4);
            }
            else
            {
                // A locked seed shows the dead material but keeps its aura object and bAlive as
                // they were.
                transform.GetComponent<Renderer>().material = dead;
            }
        }
        else
        {
            // A standalone seed ignores save state and follows bAlive as set in the inspector.
            if (bAlive)
            {
                if (bWater)
                {
                    Activate(1);
                }
                else if (bSpike)
                {
                    Activate(2);
                }
                else if (bBalloon)
                {
                    Activate(3);
                }
                else if (bMagnetic)
                {
                    Activate(4);
                }
            }
            else
            {
                transform.GetComponent<Renderer>().material = dead;

                aura.gameObject.SetActive(false);
                bAlive = false;
            }
        }
    }

    private void OnTriggerEnter(Collider collider)
    {
        if (collider.CompareTag("Player") && bAlive)
        {
            // Nothing happens if the player already has this form; otherwise the form is set, and
            // it is applied at once when GetRightTriggerStat returns true.
            if (bWater && CharAttrib.cAttrib.GetForm() != (int)CharState.ALTFORM.WATER)
            {
                CharAttrib.cAttrib.SetForm((int)CharState.ALTFORM.WATER);

                if (GameMaster.gMaster.GetRightTriggerStat())
                {
                    CharAttrib.cAttrib.SwitchForm();
                }
                
            }
            else if (bSpike && CharAttrib.cAttrib.GetForm() != (int)CharState.ALTFORM.SPIKE)
            {
                CharAttrib.cAttrib.SetForm((int)CharState.ALTFORM.SPIKE);

                if (GameMaster.gMaster.GetRightTriggerStat())
                {
                    CharAttrib.cAttrib.SwitchForm();
                }
          
            }
            else if (bBalloon && CharAttrib.cAttrib.GetForm() != (int)CharState.ALTFORM.BALLOON)
            {
                CharAttrib.cAttrib.SetForm((int)CharState.ALTFORM.BALLOON);

                if (GameMaster.gMaster.GetRightTriggerStat())
                {
                    CharAttrib.cAttrib.SwitchForm();
                }
                
            }
            else if (bMagnetic && CharAttrib.cAttrib.GetForm() != (int)CharState.ALTFORM.MAGNET)
            {
                CharAttrib.cAttrib.SetForm((int)CharState.ALTFORM.MAGNET);

                if (GameMaster.gMaster.GetRightTriggerStat())
                {
                    CharAttrib.cAttrib.SwitchForm();
                }
            }
        }
    }

    /// <summary>
    /// Maps the set flag to its seed type, from 1 for water to 4 for magnet, in the same order as
    /// DelayedStart.
    /// </summary>
    public void Activate()
    {
        if (bWater)
        {
            Activate(1);
        }
        else if (bSpike)
        {
            Activate(2);
        }
        else if (bBalloon)
        {
            Activate(3);
        }
        else if (bMagnetic)
        {
            Activate(4);
        }
    }

    /// <summary>
    /// The seed is marked alive and its aura started before a mesh is chosen, so a non-standalone
    /// call whose seedType or unlock does not match still ends up alive, with no seed mesh or
    /// colour set.
    /// </summary>
    public void Activate(int seedType)
    {
        auraMesh.enabled = true;

        transform.GetComponent<Renderer>().material = alive;

        aura.gameObject.SetActive(true);

        em.enabled = true;
      
        aura.Play();

        bAlive = true;

        // Standalone seeds choose by flag alone, testing balloon, then spike, water and magnet,
        // and ignore seedType.
        if (bStandalone)
        {
            if (bBalloon)
            {
                auraMesh.material.SetColor("_Color", Color.green);
                mrSeeds[2].GetComponent<Renderer>().enabled = true;
                // Parenting to mrSeeds[4] makes the shown seed follow the holder's transform when
                // its Animation plays.
                mrSeeds[2].parent = mrSeeds[4];
            }
            else if (bSpike)
            {
                auraMesh.material.SetColor("_Color", new Color(1, 0.5f, 0));
                mrSeeds[1].GetComponent<Renderer>().enabled = true;
                mrSeeds[1].parent = mrSeeds[4];
            }
            else if (bWater)
            {
                auraMesh.material.SetColor("_Color", Color.cyan);
                mrSeeds[0].GetComponent<Renderer>().enabled = true;
                mrSeeds[0].parent = mrSeeds[4];
            }
            else if (bMagnetic)
            {
                auraMesh.material.SetColor("_Color", Color.magenta);
                mrSeeds[3].GetComponent<Renderer>().enabled = true;
                mrSeeds[3].parent = mrSeeds[4];
            }
        }
        else if (bBalloon && GameMaster.gMaster.gameSave.gameInfo[35].bComplete && seedType == 3)
        {
            // Non-standalone seeds also need their unlock level complete and a seedType that
            // matches the flag.
            auraMesh.material.SetColor("_Color", Color.green);
            mrSeeds[2].GetComponent<Renderer>().enabled = true;
            mrSeeds[2].parent = mrSeeds[4];
        }
        else if (bSpike && GameMaster.gMaster.gameSave.gameInfo[26].bComplete && seedType == 2)
        {
            auraMesh.material.SetColor("_Color", new Color(1, 0.5f, 0));
            mrSeeds[1].GetComponent<Renderer>().enabled = true;
            mrSeeds[1].parent = mrSeeds[4];
        }
        else if (bWater && GameMaster.gMaster.gameSave.gameInfo[16].bComplete && seedType == 1)
        {
            auraMesh.material.SetColor("_Color", Color.cyan);
            mrSeeds[0].GetComponent<Renderer>().enabled = true;
            mrSeeds[0].parent = mrSeeds[4];
        }
        else if (bMagnetic && GameMaster.gMaster.gameSave.gameInfo[45].bComplete && seedType == 4)
        {
            auraMesh.material.SetColor("_Color", Color.magenta);
            mrSeeds[3].GetComponent<Renderer>().enabled = true;
            mrSeeds[3].parent = mrSeeds[4];
        }

        // The holder animation plays on every call, whether or not a branch matched.
        mrSeeds[4].GetComponent<Animation>().Play();
    }

    /// <summary>
    /// Returns the seed to the dead look and stops pickups, but leaves any shown seed mesh and its
    /// parenting unchanged.
    /// </summary>
    public void Deactivate()
    {
        transform.GetComponent<Renderer>().material = dead;

        aura.gameObject.SetActive(false);

        auraMesh.enabled = false;

        bAlive = false;
    }

    void Reset()
    {
        // The loop stops one short of the end, so the holder at the last index stays visible.
        for(int a = 0; a < mrSeeds.Length - 1; a++)
        {
            mrSeeds[a].GetComponent<Renderer>().enabled = false;
        }
    }
}
