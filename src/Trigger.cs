/*
 * Holds one flag that other objects set and clear.
 */
using UnityEngine;

public class Trigger : MonoBehaviour {

    public bool bActive = false;

    public void Activate()
    {
        bActive = true;
    }

    public void Deactivate()
    {
        bActive = false;
    }
}
