/*
 * Removes an object after fLife seconds or, with bPlayerKill set, when the player touches it,
 * zeroing the player's velocity and destroying mainBody, or this object if mainBody is unset.
 */
using UnityEngine;

public class SelfDestruct : MonoBehaviour {

    public float fLife;
    public Transform mainBody;
    
    public bool bPlayerKill;

    private void OnTriggerEnter(Collider collider)
    {
        if(collider.CompareTag("Player") && bPlayerKill)
        {
            collider.transform.GetComponent<Rigidbody>().velocity = Vector3.zero;

            if(mainBody == null)
            {
                Destroy(transform.gameObject);
            }
            else
            {
                Destroy(mainBody.gameObject);
            }
        }
    }

    // Use this for initialization
    void Start () {

        // Player-kill objects get no timer and last until touched.
        if (!bPlayerKill)
        {
            Destroy(transform.gameObject, fLife);
        }

	}
}
