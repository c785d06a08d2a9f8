/*
 * Title screen controller: any key, unless GameMaster is loading, fades the title out and then
 * opens the menu pane. The first time, it instantiates the mainMenu prefab, finds its pane by the
 * GUI tag and registers itself with it; later times reload that same pane. ActivateInput fades the
 * title back in and re-enables the key press once that fade ends. Both fades report their end
 * through bFadeComplete, which MenuLoading and DelayInputActivation poll each frame.
 */
using UnityEngine;
using System.Collections;
using Steamworks;

public class MenuLoader : MonoBehaviour {

    public Material titleTrans;
    public Material titleOpaque;
    public MeshRenderer title;
    public AudioClip sfx;
    public GameObject mainMenu;
    public GameObject consoleMenu;

    /// <summary>
    /// bAnyKey and bInput together block a second press until the fade-in from ActivateInput
    /// completes.
    /// </summary>
    private bool bAnyKey;
    public menuPane mPane;
    private bool bInput;
    private AudioSource aSource;
    private bool bFadeComplete;

    void Awake()
    {
        GameMaster.gMaster.EnablePromptText("Press Any Key", false);
        aSource = GetComponent<AudioSource>();
        bInput = true;
    }

    void Update()
    {
        if(Input.anyKeyDown && !bAnyKey && bInput && !GameMaster.gMaster.bLoading)
        {
            GameMaster.gMaster.DisablePromptText();
            bInput = false;
            bAnyKey = true;
            FadeTitleText();
        }        
    }

    public void ActivateInput()
    {
        // Acts only after a fade has finished. Clearing bFadeComplete here makes
        // DelayInputActivation wait for FadeInTitle rather than the earlier fade.
        if (bFadeComplete)
        {
            GameMaster.gMaster.EnablePromptText("Press Any Key", false);
            bFadeComplete = false;
            StartCoroutine("FadeInTitle");
            StartCoroutine("DelayInputActivation");
        }
    }

    IEnumerator DelayInputActivation()
    {
        while (!bFadeComplete)
        {
            yield return new WaitForEndOfFrame();
        }
        bInput = true;
        bAnyKey = false;
    }

    void FadeTitleText()
    {
        StartCoroutine("MenuLoading");
    }

    IEnumerator MenuLoading()
    {
        bFadeComplete = false;
        StartCoroutine("FadeTitle");
        while(!bFadeComplete)
        {
            yield return new WaitForEndOfFrame();
        }
        if (mPane == null)
        {
            aSource.PlayOneShot(sfx, GameMaster.gMaster.sfxVol * aSource.volume);
            GameMaster.gMaster.DisablePromptText();
            Instantiate(mainMenu, Vector3.zero, Quaternion.identity);
            mPane = GameObject.FindGameObjectWithTag("GUI").GetComponent<menuPane>();
            mPane.SetMenuLoader(this);
        }
        else
        {
            GameMaster.gMaster.DisablePromptText();
            aSource.PlayOneShot(sfx, aSource.volume * GameMaster.gMaster.sfxVol);
            mPane.Load();
        }
    }

    /// <summary>
    /// Swaps in titleTrans, then drives the _HeadVis shader float from its current value down to 0
    /// at 4 per second (about 0.25 s from 1). It clamps at 0 and turns shadows off below 0.5.
    /// FadeInTitle reverses this and puts titleOpaque back at the end.
    /// </summary>
    IEnumerator FadeTitle()
    {
        title.material = titleTrans;
        while (title.material.GetFloat("_HeadVis") > 0)
        {
            title.material.SetFloat("_HeadVis", title.material.GetFloat("_HeadVis") - Time.deltaTime * 4);
            if (title.material.GetFloat("_HeadVis") < 0)
            {
                title.material.SetFloat("_HeadVis", 0);
            }
            if (title.material.GetFloat("_HeadVis") < 0.5f)
            {
                title.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
            }
            yield return new WaitForEndOfFrame();
        }
        bFadeComplete = true;
    }
    IEnumerator FadeInTitle()
    {        
        while (title.material.GetFloat("_HeadVis") < 1)
        {
            title.material.SetFloat("_HeadVis", title.material.GetFloat("_HeadVis") + Time.deltaTime * 4);
            if (title.material.GetFloat("_HeadVis") > 1)
            {
                title.material.SetFloat("_HeadVis", 1);
            }
            if (title.material.GetFloat("_HeadVis") > 0.5f)
            {
                title.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
            }
            yield return new WaitForEndOfFrame();
        }
        title.material = titleOpaque;
        bFadeComplete = true;
    }
}
