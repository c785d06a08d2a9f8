/*
 * Each frame it puts every enemy in carniplus into Neutral while the character is in water form
 * with the alternate controller on. Once GetBNormal reports true, it puts them back into Attack.
 * bAttack makes each switch happen only on the frame its state changes.
 */
using UnityEngine;

public class CarniplusHandler : MonoBehaviour {

    public Enemy[] carniplus;

    public bool bAttack;

    void Start()
    {
        bAttack = true;
    }
	
	void Update () 
    {
        if (CharAttrib.cAttrib != null)
        {
            if (CharAttrib.cAttrib.GetForm() == (int)CharState.ALTFORM.WATER && CharAttrib.cAttrib.AltControllerIsOn() && bAttack)
            {
                foreach (Enemy car in carniplus)
                {
                    car.Neutral();

                    // The flag is set inside the loop, so with an empty array bAttack never
                    // changes.
                    bAttack = false;
                }
            }
            else if (!bAttack && CharAttrib.cAttrib.GetBNormal())
            {
                foreach (Enemy car in carniplus)
                {
                    car.Attack();
                    bAttack = true;
                }
            }
        }
    }
}
