// Stands in for Unity's Input: buttons, keys, mouse, touches and axes as the host sets them (Engine.Set*) for the next frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        // Per kind of control: held now, pressed/released since the last frame, and this frame's edges.
        internal sealed class Controls<T>
        {
            internal readonly HashSet<T> held = new HashSet<T>(), pressed = new HashSet<T>(), released = new HashSet<T>(), down = new HashSet<T>(), up = new HashSet<T>();
            internal void BeginFrame()
            {
                down.Clear(); down.UnionWith(pressed); pressed.Clear();
                up.Clear(); up.UnionWith(released); released.Clear();
            }
            internal void Clear() { held.Clear(); pressed.Clear(); released.Clear(); down.Clear(); up.Clear(); }
        }
        internal static readonly Controls<string> buttons = new Controls<string>();
        internal static readonly Controls<KeyCode> keys = new Controls<KeyCode>();
        internal static readonly Controls<int> mouse = new Controls<int>();
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        // A press is seen by GetXDown in exactly the next frame, a release by GetXUp; a press and release between two frames gives both.
        internal static void Set<T>(Controls<T> c, T what, bool down)
        {
            if (down && c.held.Add(what)) c.pressed.Add(what);
            else if (!down && c.held.Remove(what)) c.released.Add(what);
        }
        internal static void BeginFrame() { buttons.BeginFrame(); keys.BeginFrame(); mouse.BeginFrame(); }
        internal static void Reset()
        {
            buttons.Clear(); keys.Clear(); mouse.Clear(); axes.Clear();
            touches = new Touch[0]; mousePosition = Vector3.zero;
        }

        public static bool GetButton(string buttonName) { return buttons.held.Contains(buttonName) || buttons.down.Contains(buttonName); }
        public static bool GetButtonDown(string buttonName) { return buttons.down.Contains(buttonName); }
        public static bool GetKey(KeyCode key) { return keys.held.Contains(key) || keys.down.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return keys.down.Contains(key); }
        public static bool GetMouseButton(int button) { return mouse.held.Contains(button) || mouse.down.Contains(button); }
        public static bool GetMouseButtonDown(int button) { return mouse.down.Contains(button); }
        public static bool GetMouseButtonUp(int button) { return mouse.up.Contains(button); }
        public static float GetAxis(string axisName) { return axes.TryGetValue(axisName, out float v) ? v : 0f; }
        public static Vector3 mousePosition { get; internal set; }
        public static bool anyKey { get { return buttons.held.Count + keys.held.Count + mouse.held.Count > 0 || anyKeyDown; } }
        public static bool anyKeyDown { get { return buttons.down.Count + keys.down.Count + mouse.down.Count > 0; } }

        internal static Touch[] touches = new Touch[0];
        public static int touchCount { get { return touches.Length; } }
        public static Touch GetTouch(int index) { return touches[index]; }
    }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }
}
