// Stand-in for UnityEngine's Application, QualitySettings and Profiler (Unity cannot be had here).
using System;
using System.IO;

namespace UnityEngine
{
    public sealed class Application
    {
        public static bool isPlaying { get { return true; } }
        public static int targetFrameRate { get; set; }

        // env TRAFFIC_RACER_DATA if set, else ./save; created if missing
        public static string persistentDataPath
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("TRAFFIC_RACER_DATA");
                dir = Path.GetFullPath(string.IsNullOrEmpty(dir) ? "save" : dir);
                Directory.CreateDirectory(dir);
                return dir;
            }
        }

        /// <summary>
        /// Prints the address instead of opening it in a browser, as Unity does.
        /// </summary>
        public static void OpenURL(string url)
        {
            Console.Out.WriteLine("[OpenURL] " + url);
        }

        public static void Quit()
        {
            Player.quitRequested = true;
        }
    }

    public sealed class QualitySettings
    {
        static int level;
        public static int vSyncCount { get; set; }
        public static void SetQualityLevel(int index, bool applyExpensiveChanges) { level = index; }
        public static int GetQualityLevel() { return level; }
    }

    public sealed class Profiler
    {
        public static int maxNumberOfSamplesPerFrame { get; set; }
    }
}
