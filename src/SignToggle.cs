/*
 * Shows, hides or removes a sign and its icon pair according to save progress, and swaps between a
 * default and an alternate look. Awake hides every SwitchIcon, then decides the sign's state from
 * whether level levelReq is complete, the collected total compared with disappearOn, and
 * bLevelDependent. LoadDefault and LoadAlt are called later to switch the material and the active
 * icon; LoadAlt applies its swap after two seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SignToggle : MonoBehaviour {

    public SwitchIcon[] altInfo;
    public int disappearOn;    
    public Material defaultMat;
    public Material altMat;

    public MeshRenderer mesh;

    public int levelReq;
    public bool bLevelDependent;

    public bool bActive;

    GameObject go;

    private void Awake()
    {
        go = transform.gameObject;

        // Every icon starts hidden, and the branches below decide which ones become active again.
        for(int a = 0; a < altInfo.Length; a++)
        {
            altInfo[a].Hide();
        }

        if (GameMaster.gMaster.gameSave.gameInfo[levelReq].bComplete)
        {
            // The test is strictly greater: with disappearOn at 20, a total of 21 removes the sign
            // while 20 keeps it.
            if(GameMaster.gMaster.gameSave.collectTotal > disappearOn)
            {
                bActive = false;

                for(int b = 0; b < altInfo.Length; b++)
                {
                    altInfo[b].gameObject.SetActive(false);
                }

                go.SetActive(false);
            }
            else
            {
                mesh.enabled = true;

                bActive = true;

                LoadDefault();
            }            
        }
        else
        {
            // Reached only when levelReq is incomplete, so a level-dependent sign is shown here.
            if (bLevelDependent)
            {
                if (!GameMaster.gMaster.gameSave.gameInfo[levelReq].bComplete)
                {
                    mesh.enabled = true;

                    bActive = true;

                    LoadDefault();
                }
                else
                {
                    go.SetActive(false);
                    bActive = false;

                    for(int c = 0; c < altInfo.Length; c++)
                    {
                        altInfo[c].gameObject.SetActive(false);
                    }

                }
            }
            else // no level dependency - things are in "Normal order"
            {
                // Without level dependency, an incomplete levelReq leaves the object active but
                // its mesh and icons off, and bActive false, so LoadDefault does nothing.
                mesh.enabled = false;

                bActive = false;

                for(int f = 0; f < altInfo.Length; f++)
                {
                    altInfo[f].gameObject.SetActive(false);
                }
            }
        }

        
    }

    public void LoadDefault() // default
    {

        if (bActive)
        {

            mesh.GetComponent<Renderer>().enabled = true;

            mesh.material = defaultMat;

            // Icon 0 is the default and icon 1 the alternate, so a non-empty altInfo needs at
            // least two entries.
            if (altInfo.Length > 0)
            {
                if (altInfo[1].gameObject.activeInHierarchy)
                {
                    altInfo[1].gameObject.SetActive(false);
                    altInfo[0].gameObject.SetActive(true);

                    // When switching back from the alternate icon, the keyboard prompt follows
                    // bShowKeyboard.
                    if (GameMaster.gMaster.bShowKeyboard)
                    {
                        altInfo[0].ForceShow();
                    }
                    else
                    {
                        altInfo[0].HideKeyboard();
                    }
                }
                else
                {
                    altInfo[0].gameObject.SetActive(true);
                }
            }       
        }
    }

    public void LoadAlt() // alt
    {
        mesh.GetComponent<Renderer>().enabled = true;

        // Setting bActive lets a later LoadDefault restore the default look.
        bActive = true;

        StartCoroutine("DelayLoad");

    }

    IEnumerator DelayLoad()
    {
        // The renderer turns on at once, but the material and icon swap wait two seconds.
        yield return new WaitForSeconds(2f);

        mesh.material = altMat;

        if (altInfo.Length > 0)
        {
            altInfo[0].gameObject.SetActive(false);
            altInfo[1].gameObject.SetActive(true);
        }
    }
}
