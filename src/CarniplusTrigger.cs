/*
 * While the player stays in this trigger in water form with the alternate controller on, it closes
 * the linked Carniplus and disables all damage volumes. Otherwise, if the first volume reports no
 * damage, it reopens the Carniplus and re-enables the volumes. Leaving the trigger always reopens
 * and re-enables.
 */
using UnityEngine;

public class CarniplusTrigger : MonoBehaviour 
{

    public Carniplus cPlus;

    public DamageVolume[] dVolumes;

    void OnTriggerStay(Collider collider)
    {
        if (CharAttrib.cAttrib.GetForm() == (int)CharState.ALTFORM.WATER && CharAttrib.cAttrib.AltControllerIsOn() && collider.CompareTag("Player"))
        {
            // The GetStat check keeps Neutral from restarting the animation on every physics step
            // while the Carniplus is already closed.
            if (cPlus.GetStat())
            {
                cPlus.Neutral();
            }

            foreach (DamageVolume dVol in dVolumes)
            {
                dVol.Disable();
            }
        }
        else if (!dVolumes[0].GetDamageStat() && collider.CompareTag("Player"))
        {
            if (!cPlus.GetStat())
            {
                cPlus.Attack();
            }

            foreach (DamageVolume dVol in dVolumes)
            {
                dVol.Enable();
            }
        }
    }

    void OnTriggerExit(Collider collider)
    {
        if (collider.CompareTag("Player"))
        {
            if (!cPlus.GetStat())
            {
                cPlus.Attack();
            }

            foreach (DamageVolume dVol in dVolumes)
            {
                dVol.Enable();
            }
        }
    }
}
