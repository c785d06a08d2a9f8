// Stand-in for the Unity engine: there is no world geometry, so queries find nothing unless the host answers them; contacts come from the host.
namespace UnityEngine
{
	public static class Physics
	{
		public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);
		/// <summary>Not Unity: the host's world geometry, answering a ray (origin, direction, max distance) with a hit or null.</summary>
		public static System.Func<Vector3, Vector3, float, RaycastHit?> hostGeometry;
		internal static void Reset() { gravity = new Vector3(0f, -9.81f, 0f); hostGeometry = null; }
		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance) => Raycast(origin, direction, out _, maxDistance);
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) => Raycast(origin, direction, out hitInfo, float.PositiveInfinity);
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = hostGeometry?.Invoke(origin, direction.normalized, maxDistance) ?? default;
			return hitInfo.transform != null;
		}
	}

	public struct RaycastHit
	{
		// Not Unity: lets the host build a hit.
		public RaycastHit(Vector3 point, Vector3 normal, float distance, Transform transform) { this.point = point; this.normal = normal; this.distance = distance; this.transform = transform; }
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
