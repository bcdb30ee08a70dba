// Stand-in for UnityEngine's Time (Unity cannot be had here): fixed frames of 1/60 s.
namespace UnityEngine
{
    public class Time
    {
        internal const float frameLength = 1f / 60f;
        static float scale = 1f;

        public static float timeScale { get { return scale; } set { scale = value < 0 ? 0 : value; } }
        public static float deltaTime { get { return frameLength * scale; } }
        public static float unscaledDeltaTime { get { return frameLength; } }
        static double scaledClock, unscaledClock;
        public static float time { get { return (float)scaledClock; } }
        public static float unscaledTime { get { return (float)unscaledClock; } }
        public static int frameCount { get; internal set; }

        // true once the clock has reached `due` (a small tolerance keeps float sums from costing a frame)
        internal static bool reached(float due) { return scaledClock + 1e-4 >= due; }

        internal static void reset() { scale = 1f; scaledClock = 0; unscaledClock = 0; frameCount = 0; }
        internal static void advance()
        {
            frameCount++;
            unscaledClock += 1.0 / 60;
            scaledClock += scale / 60.0;
        }
    }
}
