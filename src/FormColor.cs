/*
 * A serializable set of outer-body and mini-body colours, so Unity can edit and save it inside
 * other components.
 */
using UnityEngine;

[System.Serializable]
public class FormColor {
    public Color outerBodyPrimary;
    public Color outerBodySecondary;

    public Color miniBodyPrimary;
    public Color miniBodySecondary;

    public Color miniBodyEye;
    public Color miniBodyButton;
}
