using UnityEngine;

/// <summary>
/// Keeps the tag of the last collider to enter, stay in or leave the trigger. Each is null until
/// its first event and is never cleared.
/// </summary>
public class TirggerInfo : MonoBehaviour {

    string enterCollider;

    string exitCollider;

    string stayCollider;

    void OnTriggerEnter(Collider collider)
    {
        enterCollider = collider.tag;
    }

    void OnTriggerStay(Collider collider)
    {
        stayCollider = collider.tag;
    }

    void OnTriggerExit(Collider collider)
    {
        exitCollider = collider.tag;
    }

    public string Exit()
    {
        return exitCollider;
    }

    public string Stay()
    {
        return stayCollider;
    }

    public string Enter()
    {
        return enterCollider;
    }
}
