/*
 * Trigger on a crystal enemy. When the player touches it in mega mode, or in the spike form with
 * the alternate controller on, it neutralizes its Enemy and turns off its own collider. In every
 * other case it subtracts iDamage from the player's health.
 */
using UnityEngine;

public class CrystalAntDamVolume : MonoBehaviour
{
    public bool bMegaMode;
    public Enemy enemy;
    public int iDamage;
    bool bEnable;

    void Start()
    {
        bEnable = true;
    }

    void OnTriggerEnter(Collider collider)
    {
        if (collider.CompareTag("Player"))
        {
            if (bEnable && CharAttrib.cAttrib.GetMegaMode())
            {
                bEnable = false;
                enemy.Neutral();
                transform.GetComponent<Collider>().enabled = false;
            }
            else if(bEnable && (CharAttrib.cAttrib.GetForm() == (int)CharState.ALTFORM.SPIKE && CharAttrib.cAttrib.AltControllerIsOn()))
            {
                enemy.Neutral();
                transform.GetComponent<Collider>().enabled = false;
            }
            else
            {
                CharAttrib.cAttrib.UpdateHealth(-iDamage);
            }
        }
    }

    public void Enable()
    {
        bEnable = true;
    }

    public void Disable()
    {
        bEnable = false;
    }
}
