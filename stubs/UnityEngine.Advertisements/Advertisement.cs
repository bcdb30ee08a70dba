// Stand-in for the Unity Ads service, which is not rebuilt here: no ad is ever ready unless a test's own setTestAd call makes one.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        static ShowResult? testAd;

        static Advertisement()
        {
            Player.onReset += () => { testAd = null; isInitialized = false; };
        }

        public static bool isInitialized { get; private set; }

        public static void Initialize(string gameId) { isInitialized = true; }

        // test hook: one ad is ready; the next Show reports this result
        public static void setTestAd(ShowResult result) { testAd = result; }

        public static bool IsReady() { return testAd.HasValue; }
        public static bool IsReady(string placementId) { return testAd.HasValue; }

        public static void Show() { Show(null, null); }
        public static void Show(string placementId) { Show(placementId, null); }

        public static void Show(string placementId, ShowOptions showOptions)
        {
            ShowResult result = testAd ?? ShowResult.Failed;
            testAd = null;
            if (showOptions != null && showOptions.resultCallback != null) { showOptions.resultCallback(result); }
        }
    }
}
