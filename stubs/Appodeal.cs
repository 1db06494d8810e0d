// Stand-in for the Appodeal ads SDK (AppodealAds.Unity): an ad network with a blank ad ready
// for each initialized ad type; showing one prints a line.
namespace AppodealAds.Unity.Common
{
    // The rewarded video callbacks a game implements.
    public interface IRewardedVideoAdListener
    {
        void onRewardedVideoLoaded();
        void onRewardedVideoFailedToLoad();
        void onRewardedVideoShown();
        void onRewardedVideoFinished(int amount, string name);
        void onRewardedVideoClosed(bool finished);
    }
}

namespace AppodealAds.Unity.Api
{
    using AppodealAds.Unity.Common;

    public static class Appodeal
    {
        // Ad types, combinable as flags.
        public const int INTERSTITIAL = 1;
        public const int REWARDED_VIDEO = 2;

        static int _initialized;
        // Set by a test: the player closes a rewarded video before its end.
        public static bool closeEarly;
        static IRewardedVideoAdListener _rewardedListener;

        // No networks are used here, so there is nothing to turn off.
        public static void disableNetwork(string network)
        {
        }

        public static void initialize(string appKey, int adTypes)
        {
            _initialized |= adTypes;
        }

        public static void setRewardedVideoCallbacks(IRewardedVideoAdListener listener)
        {
            _rewardedListener = listener;
        }

        // A blank ad is ready once its type was initialized.
        public static bool isLoaded(int adTypes)
        {
            return adTypes != 0 && (_initialized & adTypes) == adTypes;
        }

        // Shows the ad at once; a rewarded video is watched to the end unless closeEarly is set.
        public static bool show(int adTypes)
        {
            if (adTypes == REWARDED_VIDEO && isLoaded(REWARDED_VIDEO))
            {
                System.Console.WriteLine("ad: rewarded video shown");
                if (_rewardedListener != null)
                {
                    _rewardedListener.onRewardedVideoShown();
                    if (!closeEarly) _rewardedListener.onRewardedVideoFinished(1, "coins");
                    _rewardedListener.onRewardedVideoClosed(!closeEarly);
                }
                return true;
            }
            if (adTypes == INTERSTITIAL && isLoaded(INTERSTITIAL))
            {
                System.Console.WriteLine("ad: interstitial shown");
                return true;
            }
            return false;
        }

        // Nothing is paused here.
        public static void onResume()
        {
        }
    }
}
