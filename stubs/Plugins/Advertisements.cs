// Stand-in for the Unity Ads plugin (an ad service): ready once initialised with a game id; Show prints the placement and reports a result.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        static bool s_Initialized;

        /// <summary>
        /// What the next views report; only a test sets another one.
        /// </summary>
        public static ShowResult Result = ShowResult.Finished;

        public static void Initialize(string gameId)
        {
            s_Initialized = !string.IsNullOrEmpty(gameId);
        }

        public static bool IsReady()
        {
            return s_Initialized;
        }

        public static void Show()
        {
            Show(null, null);
        }

        public static void Show(string placementId)
        {
            Show(placementId, null);
        }

        public static void Show(string placementId, ShowOptions options)
        {
            Engine.Print("[ad] " + (placementId ?? "default placement"));
            if (options != null && options.resultCallback != null)
                options.resultCallback(Result);
        }

        internal static void Reset()
        {
            s_Initialized = false;
            Result = ShowResult.Finished;
        }
    }
}
