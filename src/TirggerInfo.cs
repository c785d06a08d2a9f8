/*
 * Records the tag of the last collider to enter, stay in or leave this trigger; each getter
 * returns null until its event has fired once.
 */
using UnityEngine;

public class TirggerInfo : MonoBehaviour {

    string enterTag;

    string exitTag;

    string stayTag;

    void OnTriggerEnter(Collider collider)
    {
        enterTag = collider.tag;
    }

    void OnTriggerStay(Collider collider)
    {
        stayTag = collider.tag;
    }

    void OnTriggerExit(Collider collider)
    {
        exitTag = collider.tag;
    }

    public string Exit()
    {
        return exitTag;
    }

    public string Stay()
    {
        return stayTag;
    }

    public string Enter()
    {
        return enterTag;
    }
}
