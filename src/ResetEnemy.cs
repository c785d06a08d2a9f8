/*
 * Sends Reset to the enemy when the player leaves this trigger. Each physics step it restores the
 * rotation from Start, so the trigger keeps its orientation when its parent turns.
 */
using UnityEngine;

public class ResetEnemy : MonoBehaviour {

    public Transform enemy;

    Quaternion triggerRotation;

    void Start()
    {

        triggerRotation = transform.rotation;
    }

    void OnTriggerExit(Collider collider)
    {

        if (collider.CompareTag("Player"))
        {

            enemy.SendMessage("Reset");
        }
    }

    void FixedUpdate()
    {

        transform.rotation = triggerRotation;
    }
}
