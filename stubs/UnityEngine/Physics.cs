// Stand-in for the Unity engine: there is no world geometry, so queries find nothing unless the host answers them; contacts come from the host.
namespace UnityEngine
{
	public static class Physics
	{
		public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);
		/// <summary>Not Unity: the host's world geometry, answering a ray (origin, direction, range) with the point and normal it hits, or null.</summary>
		public static System.Func<Vector3, Vector3, float, (Vector3 point, Vector3 normal)?> geometry;
		internal static void Reset() { gravity = new Vector3(0f, -9.81f, 0f); geometry = null; }
		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance) => Raycast(origin, direction, out _, maxDistance);
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) => Raycast(origin, direction, out hitInfo, float.PositiveInfinity);
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = default;
			if (!(geometry?.Invoke(origin, direction, maxDistance) is (Vector3 point, Vector3 normal))) return false;
			hitInfo = new RaycastHit { point = point, normal = normal, distance = Vector3.Distance(origin, point) };
			return true;
		}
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
