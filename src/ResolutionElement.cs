/*
 * Menu row whose activation hands input to a ResolutionPicker, and which scales a set of extra
 * labels along with its own. Awake stores their designed font sizes and offsets before calling the
 * base, and Resize scales them from a 1280x720 layout.
 */
using UnityEngine;

public class ResolutionElement : menuElement
{

    public ResolutionPicker rPicker;
    public GUIText[] gTexts;
    private float[] extraTextSize;
    private float[] extraTextXOffset;
    private float[] extraTextYOffset;

    public override void Awake()
    {
        extraTextSize = new float[gTexts.Length];
        extraTextXOffset = new float[gTexts.Length];
        extraTextYOffset = new float[gTexts.Length];
        for (int i = 0; i < gTexts.Length; i++)
        {
            extraTextSize[i] = gTexts[i].fontSize;
            extraTextXOffset[i] = gTexts[i].pixelOffset.x;
            extraTextYOffset[i] = gTexts[i].pixelOffset.y;
        }
        base.Awake();
    }

    public override void Activate()
    {
        rPicker.Activate();
    }
    public override void Resize()
    {
        for (int i = 0; i < gTexts.Length; i++)
        {
            // Fonts are rounded, not truncated: 20 points is 30 at 1080 pixels high, and 21.33 at
            // 768, set as 21.
            gTexts[i].fontSize = Mathf.RoundToInt((float)Screen.height / 720 * extraTextSize[i]);
            gTexts[i].pixelOffset = new Vector2(Screen.width / 1280f * extraTextXOffset[i], Screen.height / 720f * extraTextYOffset[i]);
        }
        base.Resize();
    }
    public override void Select()
    {
        if (gText != null)
        {
            // Selection doubles every channel of texOrigColor, alpha included; Deselect puts it
            // back.
            gText.color = texOrigColor * 2f;
        }
    }
    public override void Deselect()
    {
        if (gText != null)
        {
            gText.color = texOrigColor;
        }
    }
}
