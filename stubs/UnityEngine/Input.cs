// Stand-in for UnityEngine (Unity engine): Input fed by the host (keys, touches, a mouse click), Touch, TouchPhase and KeyCode.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        static readonly HashSet<KeyCode> _keysDown = new HashSet<KeyCode>();
        static readonly List<Touch> _touches = new List<Touch>();

        // The click for this frame, in GUI coordinates (GUI.Button reads it).
        internal static Vector2? mouseClick;

        #region Host

        // GetKeyDown(key) is true during the next frame.
        public static void PressKey(KeyCode key) => _keysDown.Add(key);

        // The current touches; after each frame Ended/Canceled ones are dropped and Began ones become Stationary.
        public static void SetTouches(params Touch[] touches)
        {
            _touches.Clear();
            _touches.AddRange(touches);
        }

        // The next frame's GUI.Button whose rect contains position returns true.
        public static void ClickMouse(Vector2 position) => mouseClick = position;

        internal static void EndFrame()
        {
            _keysDown.Clear();
            mouseClick = null;
            _touches.RemoveAll(t => t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled);
            for (int i = 0; i < _touches.Count; i++)
                if (_touches[i].phase == TouchPhase.Began) { var t = _touches[i]; t.phase = TouchPhase.Stationary; _touches[i] = t; }
        }

        internal static void Reset()
        {
            _keysDown.Clear();
            _touches.Clear();
            mouseClick = null;
        }

        #endregion

        public static bool GetKeyDown(KeyCode key) => _keysDown.Contains(key);
        public static Touch[] touches => _touches.ToArray();
        public static int touchCount => _touches.Count;
        public static Touch GetTouch(int index) => _touches[index];
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public enum KeyCode { Escape = 27, D = 100, P = 112, S = 115 }
}
