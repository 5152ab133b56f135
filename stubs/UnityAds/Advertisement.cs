// Stand-in for Unity Ads (UnityEngine.Advertisements): no ad network is here. After Initialize every placement is ready;
// Show plays the ad (a second of the player's time) and reports Finished through ShowOptions.resultCallback.
using System;
using System.Collections;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public class Advertisement
    {
        static bool initialized;

        public static void Initialize(string gameId, bool testMode) { initialized = true; }

        public static bool IsReady(string placementId) { return initialized; }

        public static void Show(string placementId, ShowOptions showOptions)
        {
            ShowResult result = initialized ? ShowResult.Finished : ShowResult.Failed;
            float end = Time.time + 1f;
            Player.tickers.Add(() =>
            {
                if (Time.time < end) return true;
                showOptions?.resultCallback?.Invoke(result);
                return false;
            });
        }
    }
}
