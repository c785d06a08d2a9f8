// Stand-in for the Unity engine: Input, whose state the host sets (not a Unity API: SetKey, SetAxis, SetButton).
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>(), keysDown = new HashSet<KeyCode>(), keysUp = new HashSet<KeyCode>();
        static readonly HashSet<string> buttons = new HashSet<string>(), buttonsDown = new HashSet<string>(), buttonsUp = new HashSet<string>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static bool GetKey(KeyCode key) { return keys.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return keysUp.Contains(key); }
        public static bool GetButton(string buttonName) { return buttons.Contains(buttonName); }
        public static bool GetButtonDown(string buttonName) { return buttonsDown.Contains(buttonName); }
        public static bool GetButtonUp(string buttonName) { return buttonsUp.Contains(buttonName); }
        public static float GetAxis(string axisName) { return axes.TryGetValue(axisName, out float v) ? v : 0f; }
        public static bool anyKey { get { return keys.Count > 0 || buttons.Count > 0; } }
        public static bool anyKeyDown { get { return keysDown.Count > 0 || buttonsDown.Count > 0; } }
        public static string[] GetJoystickNames() { return new string[0]; }

        /// <summary>Host: presses or releases a key; Down and Up hold for the next frame.</summary>
        public static void SetKey(KeyCode key, bool down)
        {
            if (down && keys.Add(key)) keysDown.Add(key);
            if (!down && keys.Remove(key)) keysUp.Add(key);
        }
        /// <summary>Host: presses or releases a button of the input manager.</summary>
        public static void SetButton(string name, bool down)
        {
            if (down && buttons.Add(name)) buttonsDown.Add(name);
            if (!down && buttons.Remove(name)) buttonsUp.Add(name);
        }
        /// <summary>Host: sets an axis of the input manager.</summary>
        public static void SetAxis(string name, float value) { axes[name] = value; }

        internal static void EndFrame()
        {
            keysDown.Clear(); keysUp.Clear(); buttonsDown.Clear(); buttonsUp.Clear();
        }
        internal static void Reset()
        {
            EndFrame(); keys.Clear(); buttons.Clear(); axes.Clear();
        }
    }
}
