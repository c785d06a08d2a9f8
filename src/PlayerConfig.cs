/*
 * Holds player settings for serialization: display and controller flags, volumes, brightness,
 * screen size, quality level and two sets of key bindings.
 */
using UnityEngine;
using System;

[System.Serializable]
public class PlayerConfig
{
    public bool bVsync;
    public bool bFullscreen;
    public bool bPS4Controller;
    public bool bXboxOneController;

    public float sfxVolume;
    public float musicVolume;
    public float vibrance;
    /// <summary>
    /// Private so writes go through Brightness; a new instance holds 0, below that range, until it
    /// is set.
    /// </summary>
    private float brigthness;

    public int screenWidth;
    public int screenHieght;
    public int gQuality;
    public KeyCode kcFaceTop;
    public KeyCode kcFaceBottom;
    public KeyCode kcFaceRight;
    public KeyCode kcFaceLeft;
    public KeyCode kcRightTrigger;
    public KeyCode kcLeftTrigger;
    public KeyCode kcStart;
    public KeyCode kcSelect;
    public KeyCode kcBack;
    public KeyCode kcFaceTop2;
    public KeyCode kcFaceBottom2;
    public KeyCode kcFaceRight2;
    public KeyCode kcFaceLeft2;
    public KeyCode kcRightTrigger2;
    public KeyCode kcLeftTrigger2;
    public KeyCode kcStart2;
    public KeyCode kcSelect2;        
    
    public float Brightness
    {
        get
        {
            return brigthness;
        }
        set
        {
            // Clamps to the 1 to 10 range, so 12 is stored as 10 and 0.5 as 1.
            brigthness = Mathf.Clamp(value, 1.0f, 10.0f);
        }
    }

    
}
