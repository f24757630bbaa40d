/*
 * Stand-in for the AdMob plugin (namespace admob): no ads are served. It keeps whether the banner
 * shows and whether an interstitial or a rewarded video is loaded, and shows one only when loaded.
 */
namespace admob
{
    public enum AdSize { SmartBanner }
    public enum AdPosition { TOP_CENTER }

    public class Admob
    {
        static Admob instance;
        public bool bannerShown, interstitialLoaded, rewardedLoaded;
        public int interstitialsShown, rewardedShown;

        public static Admob Instance() => instance ??= new Admob();
        public void initAdmob(string bannerId, string interstitialId) { }
        public void showBannerRelative(AdSize size, AdPosition position, int marginY, string name) => bannerShown = true;
        public void removeBanner(string name) => bannerShown = false;
        public void loadInterstitial() => interstitialLoaded = true;
        public bool isInterstitialReady() => interstitialLoaded;
        public void showInterstitial()
        {
            if (interstitialLoaded) interstitialsShown++;
            interstitialLoaded = false;
        }
        public void loadRewardedVideo(string id) => rewardedLoaded = true;
        public bool isRewardedVideoReady() => rewardedLoaded;
        public void showRewardedVideo()
        {
            if (rewardedLoaded) rewardedShown++;
            rewardedLoaded = false;
        }
    }
}
