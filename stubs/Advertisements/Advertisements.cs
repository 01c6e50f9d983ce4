// Plain stand-in for Unity Ads (UnityEngine.Advertisements): an ad is ready once Unity Ads is
// initialized with a game id; Show plays nothing, prints what it shows and reports its result
// through the callback; the banner shows and hides.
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
        public static bool isInitialized { get; private set; }

        public static void Initialize(string gameId)
        {
            isInitialized = !string.IsNullOrEmpty(gameId);
        }

        public static bool IsReady(string placementId)
        {
            return isInitialized && !string.IsNullOrEmpty(placementId);
        }

        public static void Show(string placementId, ShowOptions showOptions)
        {
            ShowResult result = IsReady(placementId) ? ShowResult.Finished : ShowResult.Failed;
            Engine.Print("ad " + placementId + " " + result);
            if (showOptions != null && showOptions.resultCallback != null)
                showOptions.resultCallback(result);
        }

        public static class Banner
        {
            public static void Show(string placementId)
            {
                if (IsReady(placementId))
                    Engine.Print("banner " + placementId + " shows");
            }

            public static void Hide()
            {
                Engine.Print("banner hides");
            }
        }
    }
}
