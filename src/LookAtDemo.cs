using UnityEngine;

public class LookAtDemo : MonoBehaviour {

    public Transform target;

    void Update()
    {
        Vector3 lookDir = target.position - transform.position;

        // To create a billboarding-like effect for the enemy, lock out the rotation along the Z axis.
        lookDir.z = 0; 

        Vector3 theAngle;
        Quaternion rotation = Quaternion.LookRotation(lookDir);

        // eulerAngles run from 0 to 360, so any yaw above 91, including turns to the other side,
        // is held at 90. Pitch is then mirrored: 30 becomes 150. Yaw never exceeds 91.
        if (rotation.eulerAngles.y > 91)
        {
            theAngle.y = 90f;
            theAngle.x = 180f - rotation.eulerAngles.x;
            theAngle.z = 0f;
        }
        else
        {
            theAngle = rotation.eulerAngles;
        }

        transform.rotation = Quaternion.Euler(theAngle);
    }
}
