// Stand-in for the Unity engine: Input (touches, named buttons and axes), fed by Host.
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
        internal static readonly Dictionary<string, bool> buttons = new Dictionary<string, bool>();
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static Touch[] touches { get { return (Touch[])touchList.Clone(); } }

        /// <summary>
        /// Unset names give false or 0 here, where Unity throws for names its input settings lack.
        /// </summary>
        public static bool GetButton(string buttonName) { bool v; return buttons.TryGetValue(buttonName, out v) && v; }
        public static float GetAxis(string axisName) { float v; return axes.TryGetValue(axisName, out v) ? v : 0f; }

        internal static void Clear()
        {
            touchList = new Touch[0];
            buttons.Clear();
            axes.Clear();
        }
    }
}
