// Stand-in for the Appodeal ads SDK (an ad service is not rebuilt): cache makes a video of an
// initialized type loaded (it stays loaded, as with the SDK's auto-cache), and show plays a loaded
// video through the rewarded-video listener: shown, finished, closed.
using UnityEngine;

namespace AppodealAds.Unity.Common
{
    public interface IRewardedVideoAdListener
    {
        void onRewardedVideoLoaded();
        void onRewardedVideoFailedToLoad();
        void onRewardedVideoShown();
        void onRewardedVideoFinished(int amount, string name);
        void onRewardedVideoClosed();
    }

    public interface INonSkippableVideoAdListener
    {
        void onNonSkippableVideoLoaded();
        void onNonSkippableVideoFailedToLoad();
        void onNonSkippableVideoShown();
        void onNonSkippableVideoFinished();
        void onNonSkippableVideoClosed();
    }
}

namespace AppodealAds.Unity.Api
{
    using AppodealAds.Unity.Common;

    public static class Appodeal
    {
        static readonly HashSet<int> loaded = new HashSet<int>();
        static IRewardedVideoAdListener listener;
        static int initialized;

        public static void disableLocationPermissionCheck() { }
        public static void confirm(int adTypes) { }
        public static void initialize(string appKey, int adTypes)
        {
            initialized |= adTypes;
            Engine.Print("[ads] initialized for " + adTypes);
        }

        public static void setRewardedVideoCallbacks(IRewardedVideoAdListener rewardedVideo) => listener = rewardedVideo;
        public static bool isLoaded(int adTypes) => loaded.Contains(adTypes);

        public static void cache(int adTypes)
        {
            if ((initialized & adTypes) != adTypes) return;
            Engine.Print("[ads] video " + adTypes + " cached");
            loaded.Add(adTypes);
        }

        public static void show(int adTypes)
        {
            if (!isLoaded(adTypes) || listener == null) return;
            Engine.Print("[ads] showing video " + adTypes);
            listener.onRewardedVideoShown();
            // The reward is fixed at one "crystal" here, while the SDK reports the amount and name
            // set up for the placement.
            listener.onRewardedVideoFinished(1, "crystal");
            listener.onRewardedVideoClosed();
        }

        internal static void Reset()
        {
            loaded.Clear();
            listener = null;
            initialized = 0;
        }
    }
}
