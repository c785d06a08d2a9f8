// Stand-in for the Unity engine: screen, quality, cursor, player prefs and JSON settings; plain values kept in memory.
using System.Collections.Generic;
using System.Text.Json;

namespace UnityEngine
{
	public struct Resolution
	{
		internal Resolution(int width, int height) { this.width = width; this.height = height; }
		public int width { get; set; }
		public int height { get; set; }
	}

	public static class Screen
	{
		/// <summary>
		/// A fixed list here, while Unity reports the display's supported modes.
		/// </summary>
		static readonly Resolution[] list = { new Resolution(1280, 720), new Resolution(1600, 900), new Resolution(1920, 1080) };
		public static int width { get; private set; } = 1920;
		public static int height { get; private set; } = 1080;
		public static bool fullScreen { get; set; } = true;
		public static Resolution[] resolutions => (Resolution[])list.Clone();
		public static void SetResolution(int width, int height, bool fullscreen) { Screen.width = width; Screen.height = height; fullScreen = fullscreen; }
		internal static void Reset() => SetResolution(1920, 1080, true);
	}

	public static class QualitySettings
	{
		static readonly string[] levels = { "Low", "Medium", "High" };
		static int level = 2;
		public static string[] names => (string[])levels.Clone();
		public static int vSyncCount { get; set; } = 1;
		public static float shadowDistance { get; set; } = 70f;
		public static int GetQualityLevel() => level;
		public static void SetQualityLevel(int index) => SetQualityLevel(index, true);
		public static void SetQualityLevel(int index, bool applyExpensiveChanges) => level = Mathf.Clamp(index, 0, levels.Length - 1);
		internal static void Reset() { level = 2; vSyncCount = 1; shadowDistance = 70f; }
	}

	public static class Cursor
	{
		public static bool visible { get; set; } = true;
	}

	public static class PlayerPrefs
	{
		internal static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		/// <summary>
		/// Held in memory only, while Unity keeps player prefs on the device.
		/// </summary>
		public static void SetInt(string key, int value) => values[key] = value;
	}

	public static class JsonUtility
	{
		static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
		/// <summary>
		/// Unity writes public and [SerializeField] fields but never properties, while
		/// System.Text.Json here writes public fields and public properties.
		/// </summary>
		public static string ToJson(object obj) => obj == null ? "" : JsonSerializer.Serialize(obj, obj.GetType(), options);
		public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
	}

	public enum ThreadPriority { Normal = 2, High = 4 }

	// Not Unity: PlayerLoop.Reset calls this to put every setting above back to its start value.
	internal static class SettingsState
	{
		internal static void Reset()
		{
			Screen.Reset();
			QualitySettings.Reset();
			Cursor.visible = true;
			PlayerPrefs.values.Clear();
			Physics.Reset();
		}
	}
}
