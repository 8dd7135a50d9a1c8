// Stand-in for Unity's UnityEngine.Input: touches, keys and axes as the host sets them for the coming frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public enum KeyCode { None = 0, Escape = 27, A = 97, M = 109, N = 110, P = 112, T = 116, Z = 122 }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public Vector2 deltaPosition;
        public TouchPhase phase;
    }

    public static class Input
    {
        static readonly List<Touch> touches = new List<Touch>();
        static readonly HashSet<KeyCode> keysUp = new HashSet<KeyCode>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static int touchCount { get { return touches.Count; } }
        public static Touch GetTouch(int index) { return touches[index]; }
        public static bool GetKeyUp(KeyCode key) { return keysUp.Contains(key); }
        public static float GetAxis(string axisName) { return axes.TryGetValue(axisName, out var v) ? v : 0f; }

        /// <summary>Host side: a key pressed and released in the coming frame.</summary>
        public static void PressKey(KeyCode key) { keysUp.Add(key); }
        /// <summary>Host side: an axis value held until changed.</summary>
        public static void SetAxis(string axisName, float value) { axes[axisName] = value; }
        /// <summary>Host side: a touch for the coming frame.</summary>
        public static void AddTouch(Touch touch) { touches.Add(touch); }

        internal static void EndFrame() { touches.Clear(); keysUp.Clear(); }
        internal static void Clear() { EndFrame(); axes.Clear(); }
    }
}
