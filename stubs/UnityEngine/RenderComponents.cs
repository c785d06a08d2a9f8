// Stand-in for the Unity engine: renderers, lights, cameras and render settings, kept as plain data (no rendering).
using System;
using System.Collections.Generic;

namespace UnityEngine.Rendering
{
	public enum ShadowCastingMode { Off = 0, On = 1 }
}

namespace UnityEngine
{
	public class Renderer : Component
	{
		Material[] mats = new Material[0];
		public bool enabled { get; set; } = true;
		public Rendering.ShadowCastingMode shadowCastingMode { get; set; } = Rendering.ShadowCastingMode.On;

		// As in Unity, reading material (or materials) swaps the shared material for this renderer's own copy
		// on first access, so changes made through it touch this renderer only.
		public Material material
		{
			get
			{
				if (mats.Length == 0) mats = new[] { new Material { owner = this } };
				return Own(0);
			}
			set { if (mats.Length == 0) mats = new Material[1]; mats[0] = value; }
		}

		public Material[] materials
		{
			get { for (int i = 0; i < mats.Length; i++) Own(i); return (Material[])mats.Clone(); }
			set => mats = (Material[])value.Clone();
		}

		Material Own(int i)
		{
			Material m = mats[i];
			if (m != null && m.owner != this) mats[i] = m = new Material(m) { owner = this };
			return m;
		}

		/// <summary>Host API (not Unity): a copy of the block last given to SetPropertyBlock, as the engine copies its values.</summary>
		public MaterialPropertyBlock propertyBlock { get; private set; }
		public void SetPropertyBlock(MaterialPropertyBlock properties) => propertyBlock = new MaterialPropertyBlock(properties);
	}

	public class MeshRenderer : Renderer { }

	public class SkinnedMeshRenderer : Renderer
	{
		Dictionary<int, float> weights = new Dictionary<int, float>();
		public float GetBlendShapeWeight(int index) => weights.TryGetValue(index, out float w) ? w : 0f;
		public void SetBlendShapeWeight(int index, float value) => weights[index] = value;
	}

	public sealed class TrailRenderer : Renderer
	{
		public float time { get; set; } = 5f;
	}

	public sealed class MeshFilter : Component
	{
		public Mesh mesh { get; set; }
	}

	public sealed class Light : Behaviour
	{
		public Color color { get; set; } = Color.white;
		public float intensity { get; set; } = 1f;
	}

	[Flags] public enum DepthTextureMode { None = 0, Depth = 1 }

	public sealed class Camera : Behaviour
	{
		public float depth { get; set; }
		public float fieldOfView { get; set; } = 60f;
		public float nearClipPlane { get; set; } = 0.3f;
		public DepthTextureMode depthTextureMode { get; set; }

		// The first enabled camera on an active object tagged "MainCamera".
		public static Camera main
		{
			get
			{
				foreach (Camera c in FindObjectsOfType<Camera>())
					if (c.enabled && c.gameObject.activeInHierarchy && c.CompareTag("MainCamera")) return c;
				return null;
			}
		}

		// Perspective projection from the camera's position and rotation: x, y in pixels, z the distance in front.
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float w = Screen.width, h = Screen.height;
			float halfH = position.z * (float)Math.Tan(fieldOfView * 0.5f * Math.PI / 180.0);
			float halfW = h > 0f ? halfH * w / h : halfH;
			Vector3 local = new Vector3((w > 0f ? position.x / w * 2f - 1f : 0f) * halfW, (h > 0f ? position.y / h * 2f - 1f : 0f) * halfH, position.z);
			return transform.position + transform.rotation * local;
		}
	}

	public static class RenderSettings
	{
		public static Color ambientLight { get; set; }
		public static Material skybox { get; set; }
	}

	public static class Gizmos
	{
		public static Color color { get; set; } = Color.white;
		public static void DrawIcon(Vector3 center, string name) { }
		public static void DrawLine(Vector3 from, Vector3 to) { }
	}

	public static class GL
	{
		public static bool wireframe { get; set; }
	}

	public static class Graphics
	{
		public static void Blit(Texture source, RenderTexture dest, Material mat) { }
	}

	// Not Unity: PlayerLoop.Reset calls this to put the render statics back to their start values.
	internal static class RenderReset
	{
		internal static void Reset()
		{
			RenderSettings.ambientLight = default(Color);
			RenderSettings.skybox = null;
			Gizmos.color = Color.white;
			GL.wireframe = false;
			Shader.Clear();
		}
	}
}
