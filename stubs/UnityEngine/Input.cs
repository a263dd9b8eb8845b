// Stand-in for the Unity engine: Input (touches, mouse, named buttons and axes), fed by Host.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        internal static Touch[] touchList = new Touch[0];
        internal static Vector3 mouse;
        internal static readonly Dictionary<string, bool> buttons = new Dictionary<string, bool>();
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static Dictionary<string, bool> previous = new Dictionary<string, bool>();

        public static Touch[] touches { get { return (Touch[])touchList.Clone(); } }
        public static int touchCount { get { return touchList.Length; } }
        public static Touch GetTouch(int index) { return touchList[index]; }
        public static Vector3 mousePosition { get { return mouse; } }

        static bool Down(Dictionary<string, bool> d, string name) { bool v; return d.TryGetValue(name, out v) && v; }
        public static bool GetButton(string buttonName) { return Down(buttons, buttonName); }
        public static bool GetButtonDown(string buttonName) { return Down(buttons, buttonName) && !Down(previous, buttonName); }
        public static bool GetButtonUp(string buttonName) { return !Down(buttons, buttonName) && Down(previous, buttonName); }
        static string Mouse(int button) { return "Fire" + (button + 1); }
        public static bool GetMouseButton(int button) { return GetButton(Mouse(button)); }
        public static bool GetMouseButtonDown(int button) { return GetButtonDown(Mouse(button)); }
        public static bool GetMouseButtonUp(int button) { return GetButtonUp(Mouse(button)); }
        public static float GetAxis(string axisName) { float v; return axes.TryGetValue(axisName, out v) ? v : 0f; }

        internal static void EndFrame() { previous = new Dictionary<string, bool>(buttons); }
        internal static void Clear()
        {
            touchList = new Touch[0];
            mouse = Vector3.zero;
            buttons.Clear();
            axes.Clear();
            previous.Clear();
        }
    }
}
