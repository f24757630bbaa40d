/*
 * Stand-in for Unity Ads (UnityEngine.Advertisements): no ads are served. It is always ready, and
 * Show plays at once and reports Finished to the callback.
 */
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static int shown;
        public static bool IsReady(string placementId = null) => true;
        public static void Show(string placementId, ShowOptions options)
        {
            shown++;
            options.resultCallback?.Invoke(ShowResult.Finished);
        }
    }
}
