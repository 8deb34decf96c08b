// Stand-in for Unity's Input (UnityEngine). There is no device: the host and tests set the state with
// SetKey, SetMouse and SetAxis. A key or button pressed (or released) between two frames reads as
// GetKeyDown (GetKeyUp) during the next frame only. The left mouse button stands for the one finger:
// touchCount is 1 while it is held.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        static readonly HashSet<KeyCode> sHeld = new HashSet<KeyCode>();
        static HashSet<KeyCode> sDownNext = new HashSet<KeyCode>(), sUpNext = new HashSet<KeyCode>();
        static HashSet<KeyCode> sDown = new HashSet<KeyCode>(), sUp = new HashSet<KeyCode>();
        static readonly Dictionary<string, float> sAxes = new Dictionary<string, float>();

        public static Vector3 mousePosition { get; private set; }
        public static int touchCount { get { return GetKey(KeyCode.Mouse0) ? 1 : 0; } }

        public static void SetKey(KeyCode key, bool down)
        {
            if (down && sHeld.Add(key)) sDownNext.Add(key);
            else if (!down && sHeld.Remove(key)) sUpNext.Add(key);
        }

        // Moves the mouse and presses or releases its left button.
        public static void SetMouse(Vector3 position, bool down)
        {
            mousePosition = position;
            SetKey(KeyCode.Mouse0, down);
        }

        public static void SetAxis(string axisName, float value) { sAxes[axisName] = value; }

        public static bool GetKey(KeyCode key) { return sHeld.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return sDown.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return sUp.Contains(key); }
        public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }
        public static float GetAxis(string axisName) { return sAxes.TryGetValue(axisName, out float v) ? v : 0f; }

        internal static void BeginFrame()
        {
            sDown = sDownNext;
            sUp = sUpNext;
            sDownNext = new HashSet<KeyCode>();
            sUpNext = new HashSet<KeyCode>();
        }

        internal static void Reset()
        {
            sHeld.Clear();
            sDownNext.Clear(); sUpNext.Clear(); sDown.Clear(); sUp.Clear();
            sAxes.Clear();
            mousePosition = Vector3.zero;
        }
    }
}
