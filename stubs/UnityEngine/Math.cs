// Stand-in for the Unity engine: Mathf, Random, Rect and Bounds, plain value math.
using System;

namespace UnityEngine
{
	public struct Mathf
	{
		public const float Rad2Deg = 57.29578f;
		/// <summary>
		/// Deg2Rad and Clamp01 are public in Unity but internal here, so code outside this assembly
		/// cannot use them.
		/// </summary>
		internal const float Deg2Rad = 0.017453292f;
		public static float Abs(float f) => Math.Abs(f);
		public static float Atan2(float y, float x) => (float)Math.Atan2(y, x);
		public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
		public static int Clamp(int value, int min, int max) => value < min ? min : value > max ? max : value;
		internal static float Clamp01(float value) => Clamp(value, 0f, 1f);
		public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
		public static int RoundToInt(float f) => (int)Math.Round(f);
		public static float Sign(float f) => f >= 0f ? 1f : -1f;
		// Text as Unity prints it: fixed decimals, no "-0.0".
		internal static string Fmt(float v, int decimals) { string s = v.ToString("F" + decimals, System.Globalization.CultureInfo.InvariantCulture); return s.TrimStart('-').Trim('0', '.') == "" ? s.TrimStart('-') : s; }
	}

	// Seeded at 0 so that runs repeat exactly.
	public static class Random
	{
		static System.Random rng = new System.Random(0);
		internal static void Reset() => rng = new System.Random(0);
		/// <summary>
		/// Unity's float Range can return max, but NextDouble stays below 1, so this never does.
		/// </summary>
		public static float Range(float min, float max) => min + (max - min) * (float)rng.NextDouble();
		public static int Range(int min, int max) => max <= min ? min : rng.Next(min, max);
		public static Vector3 onUnitSphere
		{
			get
			{
				float z = Range(-1f, 1f), a = Range(0f, 2f * (float)Math.PI), r = (float)Math.Sqrt(1f - z * z);
				return new Vector3(r * (float)Math.Cos(a), r * (float)Math.Sin(a), z);
			}
		}
	}

	public struct Rect
	{
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		public float x { get; set; }
		public float y { get; set; }
		public float width { get; set; }
		public float height { get; set; }
	}

	public struct Bounds
	{
		public Bounds(Vector3 center, Vector3 size) { this.center = center; extents = size * 0.5f; }
		public Vector3 center { get; set; }
		public Vector3 extents { get; set; }
	}
}
