// Stand-in of the ad service (namespace UnityEngine.Advertisements): no ad is fetched or shown; a
// rewarded video is always ready, and Show reports Finished, as if the viewer watched to the end,
// unless a test sets another result.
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
        public static ShowResult result = ShowResult.Finished;

        public static bool IsReady(string placementId) => true;

        public static void Show(string placementId, ShowOptions showOptions) => showOptions.resultCallback?.Invoke(result);
    }
}
