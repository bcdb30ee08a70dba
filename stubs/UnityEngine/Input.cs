// Stand-in for UnityEngine's Input (Unity cannot be had here): values set by the host through Player.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Input
    {
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        internal static bool mouseHeld, upPending, upThisFrame;

        public static float GetAxis(string axisName) { return axes.TryGetValue(axisName, out float v) ? v : 0f; }
        public static Vector3 acceleration { get; internal set; }
        public static Vector3 mousePosition { get; internal set; }
        public static bool GetMouseButton(int button) { return button == 0 && mouseHeld; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && upThisFrame; }

        internal static void reset()
        {
            axes.Clear();
            acceleration = Vector3.zero;
            mousePosition = Vector3.zero;
            mouseHeld = upPending = upThisFrame = false;
        }
        internal static void beginFrame()
        {
            upThisFrame = upPending;
            upPending = false;
        }
        internal static void endFrame() { upThisFrame = false; }
    }
}
