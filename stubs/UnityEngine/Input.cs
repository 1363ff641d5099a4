// Stand-in for UnityEngine.Input (the legacy input manager): no device is attached, so the state is
// what the host or a test sets (pointer position, wheel, held keys and mouse buttons, named axes,
// touches); a press or release set between frames counts as happening in the next frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        static readonly Dictionary<KeyCode, (bool held, int frame)> s_Keys = new Dictionary<KeyCode, (bool, int)>();
        static readonly Dictionary<int, (bool held, int frame)> s_Buttons = new Dictionary<int, (bool, int)>();
        static readonly Dictionary<string, float> s_Axes = new Dictionary<string, float>();
        static Touch[] s_Touches = new Touch[0];

        public static Vector3 mousePosition { get; set; }
        public static Vector2 mouseScrollDelta { get; set; }
        public static int touchCount => s_Touches.Length;

        public static Touch GetTouch(int index) => s_Touches[index];
        public static void SetTouches(params Touch[] touches) => s_Touches = touches ?? new Touch[0];

        public static float GetAxis(string axisName) => s_Axes.TryGetValue(axisName, out float v) ? v : 0f;
        public static void SetAxis(string axisName, float value) => s_Axes[axisName] = value;

        public static bool GetKey(KeyCode key) => s_Keys.TryGetValue(key, out var k) && k.held;
        public static bool GetKeyDown(KeyCode key) => s_Keys.TryGetValue(key, out var k) && k.held && k.frame == Time.frameCount;
        public static bool GetKeyUp(KeyCode key) => s_Keys.TryGetValue(key, out var k) && !k.held && k.frame == Time.frameCount;
        public static void SetKey(KeyCode key, bool held) => Set(s_Keys, key, held);

        public static bool GetMouseButton(int button) => s_Buttons.TryGetValue(button, out var b) && b.held;
        public static bool GetMouseButtonDown(int button) => s_Buttons.TryGetValue(button, out var b) && b.held && b.frame == Time.frameCount;
        public static bool GetMouseButtonUp(int button) => s_Buttons.TryGetValue(button, out var b) && !b.held && b.frame == Time.frameCount;
        public static void SetMouseButton(int button, bool held) => Set(s_Buttons, button, held);

        static void Set<TKey>(Dictionary<TKey, (bool held, int frame)> states, TKey key, bool held)
        {
            if (!states.TryGetValue(key, out var s) || s.held != held)
                states[key] = (held, Time.frameCount + 1);
        }

        // Back to no input (a new engine run).
        public static void ResetInputAxes()
        {
            s_Keys.Clear();
            s_Buttons.Clear();
            s_Axes.Clear();
            s_Touches = new Touch[0];
            mousePosition = Vector3.zero;
            mouseScrollDelta = Vector2.zero;
        }
    }
}
