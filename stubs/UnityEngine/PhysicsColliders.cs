// Stand-in for the Unity engine: colliders keep their shape values; there is no physics world.
namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
		// World box from the transform's position and scale and the shape's local size; rotation is ignored.
		public Bounds bounds => new Bounds(transform.TransformPoint(LocalCenter), Abs(Vector3.Scale(LocalSize, transform.lossyScale)));
		internal virtual Vector3 LocalCenter => Vector3.zero;
		internal virtual Vector3 LocalSize => Vector3.zero;
		static Vector3 Abs(Vector3 v) => new Vector3(System.Math.Abs(v.x), System.Math.Abs(v.y), System.Math.Abs(v.z));
	}

	public class BoxCollider : Collider
	{
		public Vector3 size { get; set; } = Vector3.one;
		internal override Vector3 LocalSize => size;
	}

	public class SphereCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;
		internal override Vector3 LocalCenter => center;
		internal override Vector3 LocalSize => Vector3.one * (2f * radius);
	}

	public class CapsuleCollider : Collider
	{
		const float radius = 0.5f;
		public Vector3 center { get; set; }
		public float height { get; set; } = 2f;
		internal override Vector3 LocalCenter => center;
		internal override Vector3 LocalSize => new Vector3(2f * radius, System.Math.Max(height, 2f * radius), 2f * radius);
	}

	public class Collider2D : Behaviour { }

	public class EdgeCollider2D : Collider2D
	{
		public Vector2[] points { get; set; } = { new Vector2(-0.5f, 0f), new Vector2(0.5f, 0f) };
	}
}
