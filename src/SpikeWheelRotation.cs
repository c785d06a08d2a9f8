/*
 * Spins a wheel about its X axis in proportion to the rigidbody's speed, turning the other way
 * when the rig is mirrored by a negative Z scale.
 */
using UnityEngine;

public class SpikeWheelRotation : MonoBehaviour {
    public Vector3   wheelRotation;
    public float     speed;
    public Rigidbody rigidBody;
    public Transform rig;

    void Start() {
        transform.eulerAngles = wheelRotation;
    }

    void Update() {
        Rotation();
    }

    private void Rotation() {
        if (rig.localScale.z > 0f) {
            if (this.rigidBody.velocity.magnitude > 1f) {
                // Speed 10 at velocity 5 in a 0.02-second frame adds 1 degree; below speed 1, or
                // with a zero Z scale, the angle holds.
                wheelRotation.x += Time.deltaTime * speed * this.rigidBody.velocity.magnitude;
            }
        } else if (rig.localScale.z < 0f) {
            if (this.rigidBody.velocity.magnitude > 1f) {
                wheelRotation.x -= Time.deltaTime * speed * this.rigidBody.velocity.magnitude;
            }
        }
        transform.eulerAngles = wheelRotation;
    }
}
