// Stand-in for the Unity engine: there is no world geometry, so queries find nothing; contacts come from the host.
namespace UnityEngine
{
	public static class Physics
	{
		public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);
		internal static void Reset() => gravity = new Vector3(0f, -9.81f, 0f);
		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance) => false;
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) { hitInfo = default; return false; }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) { hitInfo = default; return false; }
	}

	public struct RaycastHit
	{
		public Vector3 point { get; internal set; }
		public Vector3 normal { get; internal set; }
		public float distance { get; internal set; }
		public Transform transform { get; internal set; }
	}

	public struct ContactPoint
	{
		// Not Unity: lets the host build a contact.
		public ContactPoint(Vector3 point, Vector3 normal) { this.point = point; this.normal = normal; }
		public Vector3 point { get; }
		public Vector3 normal { get; }
	}

	public class Collision
	{
		readonly Collider other;
		// Not Unity: lets the host build the collision handed to OnCollisionEnter/Stay/Exit.
		public Collision(Collider other, params ContactPoint[] contacts) { this.other = other; this.contacts = contacts ?? new ContactPoint[0]; }
		public ContactPoint[] contacts { get; }
		public Transform transform => other == null ? null : other.transform;
	}
}
