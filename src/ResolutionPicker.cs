using UnityEngine;
using System.Collections;

public class ResolutionPicker : MonoBehaviour
{
    public menuPane mPane;
    public GUIText gtResolutions;
    public Color activeColor;
    private Resolution[] sResolution;
    private bool bActive;
    private int index;
    private Color origColor;
    private int cacheRez;
    private bool bAnalog;

    void Awake()
    {
        origColor = gtResolutions.color;
        sResolution = Screen.resolutions;
        // Only the width is cached, so a resolution change keeps DelayResize waiting only if the
        // width changes.
        cacheRez = Screen.width;

        gtResolutions.text = Screen.width.ToString() + "x" + Screen.height.ToString();
    }

    void Update()
    {
        if (bActive)
            InputHandler();
    }

    private void InputHandler()
    {
        if (Input.GetKeyDown(KeyCode.LeftArrow))
        {
            index--;
            Navigate();
        }
        else if (Input.GetKeyDown(KeyCode.RightArrow))
        {
            index++;
            Navigate();
        }

        if (Input.GetKeyDown(KeyCode.Return))
        {
            // index starts at 0, so confirming without navigating applies the first listed
            // resolution.
            Screen.SetResolution(sResolution[index].width, sResolution[index].height, Screen.fullScreen);
            StartCoroutine("DelayResize");
            Deactivate();
        }
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Deactivate();
        }

        if (Input.GetAxis("Horizontal") > 0.2f && !bAnalog)
        {
            bAnalog = true;
            index++;
            Navigate();
        }
        else if (Input.GetAxis("Horizontal") < -0.2f && !bAnalog)
        {
            bAnalog = true;
            index--;
            Navigate();
        }
        else if (Mathf.Abs(Input.GetAxis("Horizontal")) < 0.2f)
        {
            bAnalog = false;
        }

        if (Input.GetButtonDown("A"))
        {
            Screen.SetResolution(sResolution[index].width, sResolution[index].height, Screen.fullScreen);
            StartCoroutine("DelayResize");
            Deactivate();
        }
        else if (Input.GetButtonDown("B"))
        {
            Deactivate();
        }
    }

    /// <summary>
    /// Wraps around at both ends of the list.
    /// </summary>
    private void Navigate()
    {
        if (index > sResolution.Length - 1)
        {
            index = 0;
        }
        else if (index < 0)
        {
            index = sResolution.Length - 1;
        }
        gtResolutions.text = sResolution[index].width + "x" + sResolution[index].height;
    }
    public void Activate()
    {
        gtResolutions.color = activeColor;
        mPane.InputOff();
        StartCoroutine("DelayOn");
    }
    private void Deactivate()
    {
        gtResolutions.color = origColor;
        bActive = false;
        mPane.InputOn();
    }

    IEnumerator DelayOn()
    {
        yield return new WaitForEndOfFrame();
        bActive = true;
    }

    /// <summary>
    /// SetResolution takes effect in a later frame, so this waits for the width to change before
    /// rescaling the UI. If the chosen width equals the current width, the loop keeps waiting.
    /// </summary>
    IEnumerator DelayResize()
    {
        while (Screen.width == cacheRez)
        {
            yield return new WaitForEndOfFrame();
        }
        cacheRez = Screen.width;
        mPane.Resize();
        GameMaster.gMaster.ResizeUI();
    }
}
