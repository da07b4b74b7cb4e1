// Stand-in for the Unity engine API: Input, fed by the host (Input.SetKey/SetButton/SetAxis...):
// keys, virtual buttons and axes as the player's devices give them; ...Down/...Up hold for the one
// frame in which the key changed.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Input
    {
        private static readonly HashSet<string> held = new HashSet<string>();
        private static HashSet<string> lastFrame = new HashSet<string>();
        private static HashSet<string> down = new HashSet<string>();
        private static HashSet<string> up = new HashSet<string>();
        private static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        private static string pendingString = "";
        private static string[] joysticks = new string[0];
        private static readonly Dictionary<string, KeyCode> parsed = new Dictionary<string, KeyCode>();

        public static Vector3 mousePosition { get; private set; }
        public static string inputString { get; private set; }
        public static bool anyKey { get { return held.Count > 0; } }
        public static bool anyKeyDown { get { return down.Count > 0; } }

        #region Host side
        public static void SetKey(KeyCode key, bool pressed) { Set("key:" + key, pressed); }
        public static void SetKey(string key, bool pressed) { SetKey(Parse(key), pressed); }
        public static void SetButton(string button, bool pressed) { Set("button:" + button, pressed); }
        public static void SetAxis(string axis, float value) { axes[axis] = value; }
        public static void SetMousePosition(Vector3 position) { mousePosition = position; }
        public static void SetInputString(string typed) { pendingString = typed ?? ""; }
        public static void SetJoystickNames(params string[] names) { joysticks = names; }

        private static void Set(string id, bool pressed)
        {
            if (pressed)
            {
                held.Add(id);
            }
            else
            {
                held.Remove(id);
            }
        }

        internal static void BeginFrame()
        {
            down = new HashSet<string>(held.Where(k => !lastFrame.Contains(k)));
            up = new HashSet<string>(lastFrame.Where(k => !held.Contains(k)));
            lastFrame = new HashSet<string>(held);
            inputString = pendingString;
            pendingString = "";
        }

        internal static void Reset()
        {
            held.Clear();
            lastFrame.Clear();
            down.Clear();
            up.Clear();
            axes.Clear();
            pendingString = "";
            inputString = "";
            joysticks = new string[0];
            mousePosition = Vector3.zero;
        }

        private static KeyCode Parse(string name)
        {
            KeyCode k;
            if (!parsed.TryGetValue(name, out k))
            {
                k = ParseName(name);
                parsed[name] = k;
            }
            return k;
        }

        private static KeyCode ParseName(string name)
        {
            string n = name.Replace(" ", "");
            int digit;
            if (n.Length == 1 && int.TryParse(n, out digit))
            {
                return KeyCode.Alpha0 + digit;
            }
            if (n.StartsWith("[") && n.EndsWith("]"))
            {
                n = "Keypad" + n.Trim('[', ']');
            }
            if (n == "up" || n == "down" || n == "left" || n == "right")
            {
                n += "Arrow";
            }
            else if (n == "enter")
            {
                n = "Return";
            }
            KeyCode k;
            if (!Enum.TryParse(n, true, out k))
            {
                throw new ArgumentException("Input Key named: " + name + " is unknown");
            }
            return k;
        }
        #endregion

        public static bool GetKey(KeyCode key) { return held.Contains("key:" + key); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains("key:" + key); }
        public static bool GetKeyUp(KeyCode key) { return up.Contains("key:" + key); }
        public static bool GetKey(string key) { return GetKey(Parse(key)); }
        public static bool GetKeyDown(string key) { return GetKeyDown(Parse(key)); }
        public static bool GetKeyUp(string key) { return GetKeyUp(Parse(key)); }
        /// <summary>
        /// A button name that was never set reads as not pressed in this stub, unlike Unity, which
        /// throws an ArgumentException for a button not set up in the Input Manager.
        /// </summary>
        public static bool GetButton(string button) { return held.Contains("button:" + button); }
        public static bool GetButtonDown(string button) { return down.Contains("button:" + button); }
        public static bool GetButtonUp(string button) { return up.Contains("button:" + button); }
        public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
        /// <summary>
        /// Returns the host's value at once with no smoothing, and 0 for an unknown name, unlike
        /// Unity, which smooths keyboard axes over time and throws for an axis not set up.
        /// </summary>
        public static float GetAxis(string axis) { float v; return axes.TryGetValue(axis, out v) ? v : 0f; }
        public static float GetAxisRaw(string axis) { float v = GetAxis(axis); return v > 0 ? Mathf.Ceil(v) : v < 0 ? -Mathf.Ceil(-v) : 0; }
        public static string[] GetJoystickNames() { return joysticks.ToArray(); }
    }
}
