using UnityEngine;

public class RenderToggle : MonoBehaviour
{
    /// <summary>
    /// Visible() returns this; Hide sets it false and UnHide sets it true, so true means shown.
    /// </summary>
    bool bVisible;                              //whether the GFX are shown

    public Renderer[] children;           //in case I need GFX manipulation for >1
    public Renderer[] hideOther;          //meant for puffer minigame

    #region Unity Lifecycle

    void Start()
    {
        // With exactly one entry the flag comes from this object's own Renderer, not children[0];
        // otherwise it starts false.
        if (children.Length == 1)              //GFX manipulation with just 1
        {
            bVisible = transform.GetComponent<Renderer>().enabled; //flag if shown
        }
    }
    #endregion

    public void Hide()                          //turn the GFX off
    {
        for (int i = 0; i < children.Length; i++)       //GFX manipulation for all children
        {
            if (children[i] != null)                            //if there is a spot
            {
                children[i].enabled = false;            //turn all off
            }
        }

        for (int i = 0; i < hideOther.Length; i++)      //hide additional renderers optional
        {
            if (hideOther[i] != null)                           //if there is a spot
            {
                hideOther[i].enabled = false;           //turn all off
            }
        }

        bVisible = false;                               //tell that koi is invisible and touch proof
    }


    /// <summary>
    /// Only children are turned back on; renderers in hideOther stay disabled after Hide.
    /// </summary>
    public void UnHide()                        //turn the GFX on
    {
        for (int i = 0; i < children.Length; i++)                   //turn all to on
        {
            if (children[i] != null)
            {
                children[i].enabled = true;
            }
        }
        bVisible = true;                                            //tell that koi is visible again
    }


    public bool Visible()                       //for outsources
    {
        return bVisible;
    }

}
