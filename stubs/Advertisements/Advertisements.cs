// Stand-in for Unity Ads (UnityEngine.Advertisements): every ad plays to its end after a short wait on the player loop.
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
        const float AdSeconds = 1f;

        public static void Show(string placementId, ShowOptions options)
        {
            float end = Time.unscaledTime + AdSeconds;
            Action wait = null;
            wait = () => { if (Time.unscaledTime < end) PlayerLoop.Post(wait); else options?.resultCallback?.Invoke(ShowResult.Finished); };
            PlayerLoop.Post(wait);
        }
    }
}
