// Stands in for the engine's keyboard/gamepad input (UnityEngine.Input, KeyCode); the host presses keys and sets axes.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None, A, D, E, F, Q, S, W, Space, Return, Escape, Delete, LeftControl,
        UpArrow, DownArrow, LeftArrow, RightArrow, Mouse0,
        JoystickButton0, JoystickButton1, JoystickButton2, JoystickButton3,
        JoystickButton4, JoystickButton5
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetButtonDown(string buttonName) =>
            buttonName == "Submit" && (down.Contains(KeyCode.Return) || down.Contains(KeyCode.JoystickButton0));

        // A value set by the host (a stick) wins while it is non-zero; otherwise the keys give -1, 0 or +1.
        public static float GetAxisRaw(string axisName)
        {
            if (axes.TryGetValue(axisName, out float v) && v != 0f) return v;
            if (axisName == "Horizontal") return Keys(KeyCode.D, KeyCode.RightArrow) - Keys(KeyCode.A, KeyCode.LeftArrow);
            if (axisName == "Vertical") return Keys(KeyCode.W, KeyCode.UpArrow) - Keys(KeyCode.S, KeyCode.DownArrow);
            return 0f;
        }
        public static float GetAxis(string axisName) => GetAxisRaw(axisName);
        static float Keys(KeyCode a, KeyCode b) => held.Contains(a) || held.Contains(b) ? 1f : 0f;

        // Host side. A key pressed since the last EndFrame reads as down in the next frame.
        public static void Press(KeyCode k) { if (held.Add(k)) down.Add(k); }
        public static void Release(KeyCode k) => held.Remove(k);
        public static void SetAxis(string axis, float value) => axes[axis] = value;

        internal static void EndFrame() => down.Clear();
        internal static void ResetState() { held.Clear(); down.Clear(); axes.Clear(); }
    }
}
