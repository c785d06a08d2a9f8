/*
 * Quality-level picker that sits in a resolution menu row. Left and right step through
 * QualitySettings.names, clamped at both ends, and confirming applies the level. Activate replaces
 * the resolution picker: it takes input from the pane for this element's own InputHandler, which
 * Update runs while bActive is set.
 */
using UnityEngine;
using System.Collections;

public class QualityElement : ResolutionElement
{
    public GUIText gState;
    private string[] qNames;
    private bool bActive;
    private bool bAnalog;
    private int index;

    /// <summary>
    /// The label and index start at the current quality level.
    /// </summary>
    public override void Awake()
    {
        qNames = QualitySettings.names;
        gState.text = qNames[QualitySettings.GetQualityLevel()];
        index = QualitySettings.GetQualityLevel();
        base.Awake();
    }

    public override void Activate()
    {
        mPane.InputOff();
        // Input starts a frame later, so the press that activated the element is not read as a
        // confirm.
        StartCoroutine("DelayInput");
    }

    public void InputHandler()
    {
        if(Input.GetKeyDown(KeyCode.LeftArrow))
        {
            index--;
            if (index < 0)
            {
                index = 0;
            }
            gState.text = qNames[index];
        }
        else if(Input.GetKeyDown(KeyCode.RightArrow))
        {
            index++;
            if (index > qNames.Length - 1)
            {
                index = qNames.Length - 1;
            }
            gState.text = qNames[index];
        }

        if (Input.GetKeyDown(KeyCode.Return))
        {
            // The true argument applies expensive changes as well. AO is enabled for level 2 and
            // disabled for every other level.
            QualitySettings.SetQualityLevel(index, true);
            if (QualitySettings.GetQualityLevel() == 2)
            {
                GameMaster.gMaster.EnableAO();
            }
            else
            {
                GameMaster.gMaster.DisableAO();
            }
            bActive = false;
            mPane.InputOn();
        }
        else if(Input.GetKeyDown(KeyCode.Escape))
        {
            bActive = false;
            mPane.InputOn();
        }

        // The stick steps once per push: past 0.5 it moves and disarms, and it re-arms only back
        // inside 0.5.
        if (Input.GetAxis("Horizontal") > 0.5f && bAnalog)
        {
            index++;
            if (index > qNames.Length - 1)
            {
                index = qNames.Length - 1;
            }
            gState.text = qNames[index];
            bAnalog = false;
        }
        else if(Input.GetAxis("Horizontal") < -0.5f && bAnalog)
        {
            index--;
            if (index < 0)
            {
                index = 0;
            }
            gState.text = qNames[index];
            bAnalog = false;
        }
        else if (Mathf.Abs(Input.GetAxis("Horizontal")) < 0.5f)
        {
            bAnalog = true;
        }

        if (Input.GetButtonDown("A"))
        {
            QualitySettings.SetQualityLevel(index, true);
            if (QualitySettings.GetQualityLevel() == 2)
            {
                GameMaster.gMaster.EnableAO();
            }
            else
            {
                GameMaster.gMaster.DisableAO();
            }
            bActive = false;
            mPane.InputOn();
        }
        else if (Input.GetButtonDown("B"))
        {
            bActive = false;
            mPane.InputOn();
        }
    }

    void Update()
    {
        if (bActive)
            InputHandler();
    }

    IEnumerator DelayInput()
    {
        yield return new WaitForEndOfFrame();
        bActive = true;
    }
}
