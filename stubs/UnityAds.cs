// Stand-in for Unity Ads: nothing is ready unless a test sets Advertisement.Fill to the result its ads end with.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished,
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static ShowResult? Fill;

        public static void Initialize(string gameId)
        {
        }

        public static bool IsReady(string placementId)
        {
            // The placement is ignored, so all placements share one readiness, unlike Unity Ads.
            return Fill != null;
        }

        // The result comes on a later frame, as after a real ad.
        public static void Show(string placementId, ShowOptions options)
        {
            ShowResult result = Fill.Value;
            Player.Post(() => options.resultCallback(result));
        }

        public static class Banner
        {
            public static bool Shown { get; private set; }

            public static void Show(string placementId)
            {
                Shown = true;
            }

            public static void Hide()
            {
                Shown = false;
            }
        }
    }
}
