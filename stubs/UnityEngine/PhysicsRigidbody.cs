// Stand-in for the Unity engine: a rigidbody keeps its values; a plain integrator moves it each fixed step.
namespace UnityEngine
{
	public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

	public enum CollisionDetectionMode { Discrete = 0 }

	[System.Flags]
	public enum RigidbodyConstraints
	{
		FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationZ = 64,
		FreezePosition = 14, FreezeRotation = 112
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity { get; set; }
		public Vector3 angularVelocity { get; set; }
		public float mass { get; set; } = 1f;
		public float drag { get; set; }
		public float maxAngularVelocity { get; set; } = 7f;
		public bool isKinematic { get; set; }
		public bool useGravity { get; set; } = true;
		public RigidbodyConstraints constraints { get; set; }
		public CollisionDetectionMode collisionDetectionMode { get; set; }
		public Vector3 position { get => transform.position; set => transform.position = value; }

		public void AddForce(Vector3 force) => AddForce(force, ForceMode.Force);
		public void AddForce(float x, float y, float z) => AddForce(new Vector3(x, y, z), ForceMode.Force);
		public void AddForce(Vector3 force, ForceMode mode) { if (!isKinematic) velocity += Change(force, mode); }
		public void AddRelativeTorque(Vector3 torque, ForceMode mode)
		{
			if (isKinematic) return;
			angularVelocity = Vector3.ClampMagnitude(angularVelocity + Change(transform.rotation * torque, mode), maxAngularVelocity);
		}
		/// <summary>
		/// Unlike Unity, which applies MovePosition in the next physics step, this stub moves the
		/// transform at once.
		/// </summary>
		public void MovePosition(Vector3 position) => transform.position = position;

		Vector3 Change(Vector3 f, ForceMode mode) => mode switch
		{
			ForceMode.Force => f * (Time.fixedDeltaTime / mass),
			ForceMode.Acceleration => f * Time.fixedDeltaTime,
			ForceMode.Impulse => f * (1f / mass),
			_ => f,
		};

		// Not Unity: called by the player loop once per fixed step. Gravity, drag, frozen axes, then the move.
		internal void PhysicsStep(float dt)
		{
			if (isKinematic) return;
			Vector3 v = velocity;
			if (useGravity) v += Physics.gravity * dt;
			v *= Mathf.Clamp01(1f - drag * dt);
			if ((constraints & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0f;
			if ((constraints & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0f;
			if ((constraints & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0f;
			velocity = v;
			// Only the position is integrated, so angularVelocity never turns the transform here,
			// while Unity rotates the body by it.
			transform.position += v * dt;
		}
	}
}
