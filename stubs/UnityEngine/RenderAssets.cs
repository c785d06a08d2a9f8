// Stand-in for the Unity engine: shaders, materials and other render assets, kept as plain data (no rendering).
using System.Collections.Generic;

namespace UnityEngine
{
	// Ids of shader properties and animator parameters: a fixed hash of the name, so the same name always gives the same id.
	internal static class NameId
	{
		internal static int Of(string name)
		{
			unchecked
			{
				uint h = 2166136261;
				foreach (char c in name ?? "") { h ^= c; h *= 16777619; }
				return (int)h;
			}
		}
	}

	public sealed class Shader : Object
	{
		static readonly Dictionary<string, Shader> registered = new Dictionary<string, Shader>();

		/// <summary>Host API (not Unity): makes a shader of this name part of the build, so Find returns it.</summary>
		public static Shader Register(string name)
		{
			if (!registered.TryGetValue(name, out Shader s)) registered[name] = s = new Shader { name = name };
			return s;
		}

		internal static void Clear() => registered.Clear();

		// As in Unity, a shader that is not in the build is not found: null.
		public static Shader Find(string name) => name != null && registered.TryGetValue(name, out Shader s) ? s : null;
		public static int PropertyToID(string name) => NameId.Of(name);
	}

	// Property values are kept by property id; an unset float or colour reads as 0, an unset tiling as (1,1).
	public class Material : Object
	{
		static readonly int mainTex = NameId.Of("_MainTex"), mainColor = NameId.Of("_Color");
		Shader shader;
		Dictionary<int, float> floats = new Dictionary<int, float>();
		Dictionary<int, Color> colors = new Dictionary<int, Color>();
		Dictionary<int, Texture> textures = new Dictionary<int, Texture>();
		Dictionary<int, Vector2> offsets = new Dictionary<int, Vector2>();
		Dictionary<int, Vector2> scales = new Dictionary<int, Vector2>();
		internal Renderer owner; // the renderer whose own instance this is (see Renderer.material)

		/// <summary>Host API (not Unity): a blank material.</summary>
		public Material() { }
		public Material(Shader shader) { this.shader = shader; }
		internal Material(Material source)
		{
			name = source.name + " (Instance)";
			shader = source.shader;
			floats = new Dictionary<int, float>(source.floats);
			colors = new Dictionary<int, Color>(source.colors);
			textures = new Dictionary<int, Texture>(source.textures);
			offsets = new Dictionary<int, Vector2>(source.offsets);
			scales = new Dictionary<int, Vector2>(source.scales);
		}

		public Color color { get => GetColor(mainColor); set => SetColor(mainColor, value); }
		public Vector2 mainTextureScale { get => GetTextureScale(mainTex); set => SetTextureScale(mainTex, value); }

		public float GetFloat(string name) => GetFloat(NameId.Of(name));
		public float GetFloat(int nameID) => floats.TryGetValue(nameID, out float f) ? f : 0f;
		public void SetFloat(string name, float value) => floats[NameId.Of(name)] = value;
		public void SetFloat(int nameID, float value) => floats[nameID] = value;
		public Color GetColor(string name) => GetColor(NameId.Of(name));
		public Color GetColor(int nameID) => colors.TryGetValue(nameID, out Color c) ? c : new Color(0f, 0f, 0f, 0f);
		public void SetColor(string name, Color value) => colors[NameId.Of(name)] = value;
		public void SetColor(int nameID, Color value) => colors[nameID] = value;
		public void SetTexture(string name, Texture value) => textures[NameId.Of(name)] = value;
		public Vector2 GetTextureOffset(string name) => offsets.TryGetValue(NameId.Of(name), out Vector2 v) ? v : Vector2.zero;
		public void SetTextureOffset(string name, Vector2 value) => offsets[NameId.Of(name)] = value;
		public Vector2 GetTextureScale(string name) => GetTextureScale(NameId.Of(name));
		Vector2 GetTextureScale(int id) => scales.TryGetValue(id, out Vector2 v) ? v : new Vector2(1f, 1f);
		public void SetTextureScale(string name, Vector2 value) => SetTextureScale(NameId.Of(name), value);
		void SetTextureScale(int id, Vector2 value) => scales[id] = value;
	}

	// Colours kept by name. Not Unity's: the copy a renderer takes (the engine copies a block's values) and
	// ToString, which the host prints.
	public sealed class MaterialPropertyBlock
	{
		Dictionary<string, Color> colors = new Dictionary<string, Color>();
		public MaterialPropertyBlock() { }
		internal MaterialPropertyBlock(MaterialPropertyBlock from) { colors = new Dictionary<string, Color>(from.colors); }
		public void SetColor(string name, Color value) => colors[name] = value;
		public override string ToString() => "[" + string.Join(" ", System.Linq.Enumerable.Select(colors, c => c.Key + "=" + c.Value)) + "]";
	}

	public class Texture : Object
	{
		public int width { get; set; }
		public int height { get; set; }
	}
	public sealed class Texture2D : Texture { }
	public sealed class Cubemap : Texture { }
	public class RenderTexture : Texture { }
	public sealed class Mesh : Object { }
	public sealed class Sprite : Object { }
}
