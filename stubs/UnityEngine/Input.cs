// Stand-in for UnityEngine's Input and Screen (Unity cannot be had here): values set by the host through Player.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Input
    {
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        internal static bool mouseHeld, upPending, upThisFrame;

        /// <summary>
        /// An unset axis reads 0; Unity throws for an axis not set up.
        /// </summary>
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

    // the player's screen, 1920 pixels wide: the host's mouse positions lie in it
    public sealed class Screen
    {
        public static int width { get { return 1920; } }
    }
}
