/*
 * Lets the player cycle through Screen.resolutions and apply one. Activate colors the label and
 * takes input from the pane; a frame later, Update starts running InputHandler. Keys, stick or pad
 * move the index, wrapping round in Navigate. Confirming calls SetResolution and DelayResize. Both
 * confirming and cancelling end in Deactivate, which restores the color and hands input back.
 */
using UnityEngine;
using System.Collections;

public class ResolutionPicker : MonoBehaviour
{
    public menuPane mPane;
    public GUIText gtResolutions;
    public Color activeColor;
    private Resolution[] resolutions;
    private bool bActive;
    private int index;
    private Color origColor;
    private int cacheWidth;
    private int cacheHeight;
    /// <summary>
    /// True after a stick move until the axis is back within 0.2 of centre; this is the reverse
    /// sense of the latch in the element classes.
    /// </summary>
    private bool bAnalog;

    void Awake()
    {
        origColor = gtResolutions.color;
        resolutions = Screen.resolutions;
        // The size is cached, so DelayResize waits until the width or the height changes.
        cacheWidth = Screen.width;
        cacheHeight = Screen.height;
        // The list starts at the displayed current resolution.
        for (int i = 0; i < resolutions.Length; i++)
            if (resolutions[i].width == Screen.width && resolutions[i].height == Screen.height)
                index = i;

        // The label shows the screen size even when the loop found no matching entry; index then
        // stays 0. If several entries share the size, the last one is kept.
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
            // index starts at the current resolution, so confirming without navigating keeps it.
            Screen.SetResolution(resolutions[index].width, resolutions[index].height, Screen.fullScreen);
            // Deactivate, called right after, does not stop DelayResize; it keeps running on this
            // component until the size changes.
            StartCoroutine("DelayResize");
            Deactivate();
        }
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Deactivate();
        }

        // The stick steps once per push past 0.2 and wraps at the ends like the arrow keys.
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
            Screen.SetResolution(resolutions[index].width, resolutions[index].height, Screen.fullScreen);
            StartCoroutine("DelayResize");
            Deactivate();
        }
        else if (Input.GetButtonDown("B"))
        {
            Deactivate();
        }
    }

    /// <summary>
    /// Wraps the index: one past the last entry goes to 0, and below 0 goes to the last. With 3
    /// entries, index 3 becomes 0 and -1 becomes 2.
    /// </summary>
    private void Navigate()
    {
        if (index > resolutions.Length - 1)
        {
            index = 0;
        }
        else if (index < 0)
        {
            index = resolutions.Length - 1;
        }
        gtResolutions.text = resolutions[index].width + "x" + resolutions[index].height;
    }
    /// <summary>
    /// Input starts a frame later through DelayOn, so the press that activated the picker is not
    /// read as a confirm.
    /// </summary>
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
    /// SetResolution takes effect in a later frame, so this waits for the size to change before
    /// rescaling the UI. If the chosen resolution is the current one, the loop keeps waiting.
    /// </summary>
    IEnumerator DelayResize()
    {
        while (Screen.width == cacheWidth && Screen.height == cacheHeight)
        {
            yield return new WaitForEndOfFrame();
        }
        cacheWidth = Screen.width;
        cacheHeight = Screen.height;
        mPane.Resize();
        GameMaster.gMaster.ResizeUI();
    }
}
