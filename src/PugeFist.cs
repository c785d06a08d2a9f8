/*
 * Passes the fist's position to SendRock whenever the fist touches a Solid.
 */
using UnityEngine;

public class PugeFist : MonoBehaviour {

    public Puge puge;

    void OnTriggerEnter(Collider collider)
    {

        if (collider.CompareTag("Solid"))
        {

           puge.SendRock(transform.position);
        }
    }
}
