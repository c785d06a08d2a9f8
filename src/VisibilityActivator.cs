/*
 * When this object's renderer leaves every camera's view, sends Revert to tActivator, or to each
 * direct child if bActivator is false.
 */
using UnityEngine;



public class VisibilityActivator : MonoBehaviour {

    public bool bActivator = true;

    public Transform tActivator;

    void OnBecameVisible()
    {

    }

    void OnBecameInvisible()
    {

        if (bActivator)
        {
            tActivator.gameObject.SendMessage("Revert");
        }
        else
        {
            foreach (Transform item in transform)
            {
                item.gameObject.SendMessage("Revert");
            
            }
        }
    }
    
}
