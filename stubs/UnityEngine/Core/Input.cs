// Stand-in for Unity's UnityEngine.Input: keys as the host presses them for the coming frame; the host
// sends no touches and sets no axis (the joystick is dragged through its pointer handlers).
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public enum KeyCode { None = 0, Escape = 27, A = 97, M = 109, N = 110, P = 112, T = 116, Z = 122 }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        static readonly List<Touch> touches = new List<Touch>();
        static readonly HashSet<KeyCode> keysUp = new HashSet<KeyCode>();

        public static int touchCount { get { return touches.Count; } }
        public static Touch GetTouch(int index) { return touches[index]; }
        public static bool GetKeyUp(KeyCode key) { return keysUp.Contains(key); }
        public static float GetAxis(string axisName) { return 0f; }

        /// <summary>Host side: a key pressed and released in the coming frame.</summary>
        public static void PressKey(KeyCode key) { keysUp.Add(key); }

        internal static void EndFrame() { touches.Clear(); keysUp.Clear(); }
        internal static void Clear() { EndFrame(); }
    }
}
