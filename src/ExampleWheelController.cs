/*
 * Spins a Rigidbody wheel about its local x axis from the arrow keys and passes its spin to a
 * material as a clamped motion amount.
 */
using UnityEngine;

public class ExampleWheelController : MonoBehaviour {       // This script moves the wheel
    public float acceleration;                              // Adjust wheel acceleration
    public Renderer motionVectorRenderer;
    Rigidbody m_Rigidbody;
    static class Uniforms
    {
        internal static readonly int _MotionAmount = Shader.PropertyToID("_MotionAmount");
    }

    void Start () {

        m_Rigidbody = GetComponent<Rigidbody>();
        // Raised to 100 so the wheel can spin fast; Update divides by the same 100.
        m_Rigidbody.maxAngularVelocity = 100.0f;

    }

    void Update () {

        // Add torque using Rigidbody
        if (Input.GetKey (KeyCode.UpArrow)) {

            m_Rigidbody.AddRelativeTorque (new Vector3 (-1 * acceleration, 0.0f, 0.0f), ForceMode.Acceleration);

        }
        else if (Input.GetKey (KeyCode.DownArrow)) {

            m_Rigidbody.AddRelativeTorque (new Vector3 (1 * acceleration, 0.0f, 0.0f), ForceMode.Acceleration);

        }

        // Scales x spin down by 100 and flips its sign; for example -30 rad/s gives 0.3, which the
        // clamp below cuts to 0.25.
        float motionAmount = -1.0f * (m_Rigidbody.angularVelocity.x / 100.0f);
        if (motionVectorRenderer)
        {
            motionVectorRenderer.material.SetFloat(Uniforms._MotionAmount, Mathf.Clamp(motionAmount, -0.25f, 0.25f));
        }
    }
}
