/*
 * Lets the player rebind one game action to two keys, a primary on the left and a secondary on the
 * right, kept in GameMaster's kc fields. Activate takes input from the pane and, after 0.1 s, lets
 * InputHandler move between the two slots. Confirming starts DelayListener, which stops navigation
 * and after 0.5 s raises bInputListener so that Update starts Listener. Listener scans the keys
 * each frame until it finds a free one, then AssignKey writes it to the slot that bLeft selects
 * and navigation resumes. Escape or B hands input back to the pane, and Resize scales every part
 * from a 1280x720 layout to the current screen.
 */
using UnityEngine;
using System.Collections;
using System;

public class InputElement : menuElement
{
    public string buttonType;
    public GUITexture background1;
    public GUITexture background2;
    public GUIText input1;
    public GUIText input2;
    public GUIText pulseText;
    public bool bResizePulseText;

    /// <summary>
    /// Action flags. Start, PrimaryAssign and SecondaryAssign test them in this order and act on
    /// the first one set, so with several set only the earliest is used.
    /// </summary>
    public bool bJump;
    public bool bRun;
    public bool bTransform;
    public bool bAlTrans;
    public bool bStart;
    public bool bSelect;

    /// <summary>
    /// Designed sizes, taken in Awake (pulseTextInset in Resize) and multiplied by Resize. They
    /// stay unscaled, so repeated resizes don't compound.
    /// </summary>
    private Rect origBG1;
    private Rect origBG2;
    /// <summary>
    /// Stick latch: set once the horizontal axis is back within 0.5 of centre and cleared by each
    /// stick move, so a held stick switches the slot only once.
    /// </summary>
    private bool bAnalog;
    /// <summary>
    /// True while the left, primary slot is selected. AssignKey and the one-name ChangeInputText
    /// pick the slot from it.
    /// </summary>
    private bool bLeft;
    /// <summary>
    /// While true, Update runs InputHandler. DelayActivate and each assign set it; DelayListener,
    /// Escape and B clear it.
    /// </summary>
    private bool bNavigate;
    private Color origBackgroundColor;
    /// <summary>
    /// Keeps PulseText looping; the assign methods clear it to end the pulse.
    /// </summary>
    private bool bPulse;
    /// <summary>
    /// Pulse direction, kept between runs, so a new pulse carries on in the direction the last one
    /// ended.
    /// </summary>
    private bool bFadeIn;
    private Vector2 pulseTextInset;

    /// <summary>
    /// Request flag: Update starts Listener when this is set and navigation is off.
    /// </summary>
    private bool bInputListener;
    /// <summary>
    /// Latest free key found by Listener, written to GameMaster by the assign methods.
    /// </summary>
    private KeyCode inputKey;
    private Vector2 gTextOffset;
    private int inputSize;
    private Vector2 inputOffset1;
    private Vector2 inputOffset2;
    private int gTextSize;

    public override void Awake()
    {
        // The selected slot is drawn with origColor and the other with this color, so both slots
        // look idle when both hold it.
        origBackgroundColor = background1.color;
        origBG1 = background1.pixelInset;
        origBG2 = background2.pixelInset;        
        gTextOffset = gText.pixelOffset;
        gTextSize = gText.fontSize;
        inputSize = input1.fontSize;
        inputOffset1 = input1.pixelOffset;
        inputOffset2 = input2.pixelOffset;
        Resize();
    }

    /// <summary>
    /// Shows the current primary and secondary bindings of this element's action; with no flag set,
    /// the labels keep their designed text.
    /// </summary>
    void Start()
    {
        if (bJump)
        {
            ChangeInputText(GameMaster.gMaster.kcJump.ToString(), GameMaster.gMaster.kcJump2.ToString());
        }
        else if (bRun)
        {
            ChangeInputText(GameMaster.gMaster.kcRun.ToString(), GameMaster.gMaster.kcRun2.ToString());
        }
        else if (bTransform)
        {
            ChangeInputText(GameMaster.gMaster.kcTransform.ToString(), GameMaster.gMaster.kcTransform2.ToString());
        }
        else if (bAlTrans)
        {
            ChangeInputText(GameMaster.gMaster.kcAltTrans.ToString(), GameMaster.gMaster.kcAltTrans2.ToString());
        }
        else if (bStart)
        {
            ChangeInputText(GameMaster.gMaster.kcStart.ToString(), GameMaster.gMaster.kcStart2.ToString());
        }
        else if (bSelect)
        {
            ChangeInputText(GameMaster.gMaster.kcSelect.ToString(), GameMaster.gMaster.kcSelect2.ToString());
        }
    }

    /// <summary>
    /// Runs each frame while bNavigate is set. Keys and the stick switch the highlighted slot,
    /// Return or A starts listening for a new key for that slot, and Escape or B leaves back to the
    /// pane.
    /// </summary>
    void InputHandler()
    {
        if (Input.GetKeyDown(KeyCode.A) || Input.GetKeyDown(KeyCode.LeftArrow) && !bLeft)
        {
            bLeft = true;
            background1.color = origColor;
            background2.color = origBackgroundColor;
        }
        else if (Input.GetKeyDown(KeyCode.D) || Input.GetKeyDown(KeyCode.RightArrow) && bLeft)
        {
            bLeft = false;
            background1.color = origBackgroundColor;
            background2.color = origColor;
        }
        else if (Input.GetKeyDown(KeyCode.Escape))
        {
            background1.color = origBackgroundColor;
            background2.color = origBackgroundColor;
            bNavigate = false;
            // Both slots are unhighlighted before input returns to the pane, so the element looks
            // idle again.
            mPane.InputOn();
        }
        else if (Input.GetKeyDown(KeyCode.Return))
        {
            // DelayListener clears bNavigate at once, so this handler stops before the same press
            // is handled again. The pulse runs until a key is assigned.
            StartCoroutine("DelayListener");
            bPulse = true;
            StartCoroutine("PulseText");
        }

        // A stick move needs more than 0.2 off centre and an armed latch, and the latch re-arms
        // only inside 0.5. A stick held at 0.3 switches once; after that the slot has already
        // changed, so nothing more happens.
        if (Input.GetAxis("Horizontal") > 0.2f && bAnalog && bLeft)
        {
            bLeft = false;
            background1.color = origBackgroundColor;
            background2.color = origColor;
            bAnalog = false;
        }
        else if (Input.GetAxis("Horizontal") < -0.2f && bAnalog && !bLeft)
        {
            bLeft = true;
            background1.color = origColor;
            background2.color = origBackgroundColor;
            bAnalog = false;
        }
        else if (Mathf.Abs(Input.GetAxis("Horizontal")) < 0.5f)
        {
            bAnalog = true;
        }

        // Pad buttons repeat the Escape and Return actions and are checked in the same frame as
        // the keys.
        if (Input.GetButtonDown("B"))
        {
            background1.color = origBackgroundColor;
            background2.color = origBackgroundColor;
            bNavigate = false;
            mPane.InputOn();
        }
        else if (Input.GetButtonDown("A"))
        {
            StartCoroutine("DelayListener");
            bPulse = true;
            StartCoroutine("PulseText");
        }        
    }

    /// <summary>
    /// Waits in real time, so the 0.5 s also passes while Time.timeScale is zero. Any key still
    /// held when the wait ends can be caught by Listener.
    /// </summary>
    IEnumerator DelayListener()
    {
        bNavigate = false;
        yield return new WaitForSecondsRealtime(0.5f);
        bInputListener = true;
    }

    /// <summary>
    /// Always starts on the left slot and takes input away from the pane.
    /// </summary>
    public override void Activate()
    {
        bLeft = true;
        mPane.InputOff();
        // GetKeyDown still reports the press that activated this element during this frame. The
        // 0.1 s delay keeps that press from reaching InputHandler and starting a listen at once.
        StartCoroutine("DelayActivate");
        background1.color = origColor;
    }

    IEnumerator DelayActivate()
    {
        yield return new WaitForSecondsRealtime(0.1f);
        bNavigate = true;
    }

    /// <summary>
    /// Each frame tests every KeyCode value with GetKey, so held keys count, mouse and joystick
    /// buttons included. Return and the arrow keys show "Reserved" in the selected slot. A key
    /// already bound to any action, this one included, shows "In Use". The loop goes on until some
    /// other key is held.
    /// </summary>
    IEnumerator Listener()
    {
        // StartCoroutine runs the body up to its first yield at once. Clearing the flag here means
        // the next Update does not start a second Listener.
        bInputListener = false;
        bool bInputDetected = false;
        while (!bInputDetected)
        {
            foreach (KeyCode vKey in Enum.GetValues(typeof(KeyCode)))
            {
                if (Input.GetKey(vKey))
                {
                    switch (vKey)
                    {
                        case KeyCode.Return:
                        case KeyCode.LeftArrow:
                        case KeyCode.RightArrow:
                        case KeyCode.UpArrow:
                        case KeyCode.DownArrow:
                            ChangeInputText("Reserved");
                            // This continue goes to the next KeyCode and skips the in-use check.
                            continue;
                    }
                    if (vKey == GameMaster.gMaster.kcJump || vKey == GameMaster.gMaster.kcJump2 || vKey == GameMaster.gMaster.kcRun || vKey == GameMaster.gMaster.kcRun2 || vKey == GameMaster.gMaster.kcTransform || vKey == GameMaster.gMaster.kcTransform2 || vKey == GameMaster.gMaster.kcAltTrans || vKey == GameMaster.gMaster.kcAltTrans2 || vKey == GameMaster.gMaster.kcSelect || vKey == GameMaster.gMaster.kcSelect2 || vKey == GameMaster.gMaster.kcStart || vKey == GameMaster.gMaster.kcStart2)
                    {
                        ChangeInputText("In Use");
                    }
                    else
                    {
                        // The scan of this frame still finishes, so with several free keys held,
                        // the last one in enum order is assigned.
                        inputKey = vKey;
                        bInputDetected = true;
                    }
                }
            }
            yield return new WaitForEndOfFrame();
        }
        AssignKey();
    }



    /// <summary>
    /// Navigation comes first; Listener is only started while navigation is off, which
    /// DelayListener arranges.
    /// </summary>
    void Update()
    {
        if (bNavigate)
        {
            InputHandler();
        }
        else if (bInputListener)
        {
            StartCoroutine("Listener");
        }
    }
    /// <summary>
    /// A zero field means Awake has not stored it yet, so it is read from the component now; a
    /// background counts as stored once its width is. A text offset whose designed value really is
    /// zero is re-read on every call, and from then on it holds the scaled value.
    /// </summary>
    public override void Resize()
    {
        if (origBG1.width == 0)
        {
            origBG1 = background1.pixelInset;
        }
        if (origBG2.width == 0)
        {
            origBG2 = background2.pixelInset;
        }
        if (pulseTextInset.y == 0)
        {
            pulseTextInset = pulseText.pixelOffset;
        }
        if (gTextOffset.y == 0)
        {
            gTextOffset = gText.pixelOffset;
        }
        if (gTextSize == 0)
        {
            gTextSize = gText.fontSize;
        }
        if (inputSize == 0)
        {
            inputSize = input1.fontSize;
        }
        if (inputOffset1.y == 0)
        {
            inputOffset1 = input1.pixelOffset;
        }
        if (inputOffset2.y == 0)
        {
            inputOffset2 = input2.pixelOffset;
        }
        // Scale factors against a 1280x720 layout. At 1920x1080 both are 1.5, so a designed offset
        // of (100, 40) becomes (150, 60).
        float retinaWidth = (float)Screen.width / 1280;
        float retinaHeight = (float)Screen.height / 720;
        background1.pixelInset = new Rect(origBG1.x * retinaWidth, origBG1.y * retinaHeight, origBG1.width * retinaWidth, origBG1.height * retinaHeight);
        background2.pixelInset = new Rect(origBG2.x * retinaWidth, origBG2.y * retinaHeight, origBG2.width * retinaWidth, origBG2.height * retinaHeight);
        gText.pixelOffset = new Vector2(gTextOffset.x * retinaWidth, gTextOffset.y * retinaHeight);
        // Fonts scale by height only, and the cast truncates: a 20-point font at 768 pixels high
        // is 20 * 1.0667 = 21.3, set as 21.
        gText.fontSize = (int)(gTextSize * retinaHeight);
        input1.fontSize = (int)(inputSize * retinaHeight);
        input2.fontSize = (int)(inputSize * retinaHeight);
        input1.pixelOffset = new Vector2(inputOffset1.x * retinaWidth, inputOffset1.y * retinaHeight);
        input2.pixelOffset = new Vector2(inputOffset2.x * retinaWidth, inputOffset2.y * retinaHeight);
        // pulseTextInset is captured even without this flag; only its scaling is skipped.
        if (bResizePulseText)
        {
            pulseText.pixelOffset = new Vector2(pulseTextInset.x * retinaWidth, pulseTextInset.y * retinaHeight);
        }
    }

    /// <summary>
    /// bLeft still holds the slot chosen before listening, because navigation was stopped while
    /// Listener ran.
    /// </summary>
    void AssignKey()
    {
        if (bLeft)
        {
            PrimaryAssign();
        }
        else
        {
            SecondaryAssign();
        }
    }

    /// <summary>
    /// Writes the new key into the primary binding of the first flagged action and shows it in the
    /// left label. It then resumes navigation and ends the pulse.
    /// </summary>
    void PrimaryAssign()
    {
        if (bJump)
        {
            ChangeInputText(inputKey.ToString());
            GameMaster.gMaster.kcJump = inputKey;
        }
        else if (bRun)
        {
            ChangeInputText(inputKey.ToString());
            GameMaster.gMaster.kcRun = inputKey;
        }
        else if (bTransform)
        {
            ChangeInputText(inputKey.ToString());
            GameMaster.gMaster.kcTransform = inputKey;
        }
        else if (bAlTrans)
        {
            ChangeInputText(inputKey.ToString());
            GameMaster.gMaster.kcAltTrans = inputKey;
        }
        else if (bStart)
        {
            ChangeInputText(inputKey.ToString());
            GameMaster.gMaster.kcStart = inputKey;
        }
        else if (bSelect)
        {
            ChangeInputText(inputKey.ToString());
            GameMaster.gMaster.kcSelect = inputKey;
        }
        bInputListener = false;
        bNavigate = true;
        bPulse = false;
    }

    /// <summary>
    /// Works like PrimaryAssign, but writes the secondary bindings and the right label.
    /// </summary>
    void SecondaryAssign()
    {
        if (bJump)
        {
            ChangeInputText(inputKey.ToString());
            GameMaster.gMaster.kcJump2 = inputKey;
        }
        else if (bRun)
        {
            ChangeInputText(inputKey.ToString());
            GameMaster.gMaster.kcRun2 = inputKey;
        }
        else if (bTransform)
        {
            ChangeInputText(inputKey.ToString());
            GameMaster.gMaster.kcTransform2 = inputKey;
        }
        else if (bAlTrans)
        {
            ChangeInputText(inputKey.ToString());
            GameMaster.gMaster.kcAltTrans2 = inputKey;
        }
        else if (bStart)
        {
            ChangeInputText(inputKey.ToString());
            GameMaster.gMaster.kcStart2 = inputKey;
        }
        else if (bSelect)
        {
            ChangeInputText(inputKey.ToString());
            GameMaster.gMaster.kcSelect2 = inputKey;
        }
        bInputListener = false;
        bNavigate = true;
        bPulse = false;
    }

    /// <summary>
    /// Moves the pulse text's alpha by 1.5 per second, turning at 1 and at 0, so a full fade takes
    /// about 0.67 s. It uses scaled Time.deltaTime and hides the text once bPulse is cleared.
    /// </summary>
    IEnumerator PulseText()
    {
        pulseText.enabled = true;
        while (bPulse)
        {
            if (bFadeIn)
            {
                pulseText.color = new Vector4(pulseText.color.r, pulseText.color.g, pulseText.color.b, pulseText.color.a + Time.deltaTime * 1.5f);
                if (pulseText.color.a >= 1)
                {
                    bFadeIn = false;
                }
            }
            else
            {
                pulseText.color = new Vector4(pulseText.color.r, pulseText.color.g, pulseText.color.b, pulseText.color.a - Time.deltaTime * 1.5f);
                if (pulseText.color.a <= 0)
                {
                    bFadeIn = true;
                }
            }
            yield return new WaitForEndOfFrame();
        }
        pulseText.enabled = false;
    }

    /// <summary>
    /// Fits both binding names to their labels. Names up to 9 characters stay whole. Longer ones
    /// keep their first 9 characters, plus the last character when the name is over 10, so
    /// JoystickButton0 shows as JoystickB0.
    /// </summary>
    void ChangeInputText(string name1, string name2)
    {
        if (name1.Length > 10)
        {
            if (name1.Length > 9)
            {
                input1.text = name1.Substring(0, 9) + name1.Substring(name1.Length - 1);
            }
            else
            {
                input1.text = name1.Substring(0, name1.Length) + name1.Substring(name1.Length - 1);
            }
        }
        else
        {
            if (name1.Length > 9)
            {
                input1.text = name1.Substring(0, 9);
            }
            else
            {
                input1.text = name1.Substring(0, name1.Length);
            }
        }

        if (name2.Length > 10)
        {
            if (name2.Length > 9)
            {
                input2.text = name2.Substring(0, 9) + name2.Substring(name2.Length - 1);
            }
            else
            {
                input2.text = name2.Substring(0, name2.Length) + name2.Substring(name2.Length - 1);
            }
        }
        else
        {
            if (name2.Length > 9)
            {
                input2.text = name2.Substring(0, 9);
            }
            else
            {
                input2.text = name2.Substring(0, name2.Length);
            }
        }
    }
    /// <summary>
    /// Same fitting as the two-name version, but it writes only the label of the slot that bLeft
    /// selects. Listener also uses it for its Reserved and In Use messages.
    /// </summary>
    void ChangeInputText(string name1)
    {
        if (bLeft)
        {
            if (name1.Length > 10)
            {
                if (name1.Length > 9)
                {
                    input1.text = name1.Substring(0, 9) + name1.Substring(name1.Length - 1);
                }
                else
                {
                    input1.text = name1.Substring(0, name1.Length) + name1.Substring(name1.Length - 1);
                }
            }
            else
            {
                if (name1.Length > 9)
                {
                    input1.text = name1.Substring(0, 9);
                }
                else
                {
                    input1.text = name1.Substring(0, name1.Length);
                }
            }
        }
        else
        {
            if (name1.Length > 10)
            {
                if (name1.Length > 9)
                {
                    input2.text = name1.Substring(0, 9) + name1.Substring(name1.Length - 1);
                }
                else
                {
                    input2.text = name1.Substring(0, name1.Length) + name1.Substring(name1.Length - 1);
                }
            }
            else
            {
                if (name1.Length > 9)
                {
                    input2.text = name1.Substring(0, 9);
                }
                else
                {
                    input2.text = name1.Substring(0, name1.Length);
                }
            }
        }
    }
}
