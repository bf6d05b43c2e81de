// Stands in for Unity Ads (UnityEngine.Advertisements). There is no ad network: no placement is
// ready unless a test makes it so with Advertisement.SetReadyForTest.
using System;
using System.Collections.Generic;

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
        // The ready placements and the result each one's Show reports.
        private static readonly Dictionary<string, ShowResult> _ready = new Dictionary<string, ShowResult>();

        public static void Initialize(string gameId)
        {
        }

        public static bool IsReady(string placementId)
        {
            return _ready.ContainsKey(placementId);
        }

        /// <summary>
        /// A ready placement is used up and reports its result; one that is not ready reports
        /// Failed.
        /// </summary>
        public static void Show(string placementId, ShowOptions options)
        {
            ShowResult result;
            if (!_ready.Remove(placementId, out result))
            {
                result = ShowResult.Failed;
            }
            if (options != null && options.resultCallback != null)
            {
                options.resultCallback(result);
            }
        }

        /// <summary>
        /// For tests only: makes the placement ready once, with the result its next Show reports.
        /// The game never calls it.
        /// </summary>
        internal static void ClearForTest()
        {
            _ready.Clear();
        }

        public static void SetReadyForTest(string placementId, ShowResult result)
        {
            _ready[placementId] = result;
        }
    }
}
