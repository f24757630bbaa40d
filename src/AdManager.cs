/*
 * Wraps the AdMob plugin as a singleton that survives scene loads and loads and shows banner,
 * interstitial and rewarded ads. Every call except banner removal and rewarded display is skipped
 * unless the NoAds preference is 0. When an ad is not ready, the call requests a load instead, so
 * a later call can show it.
 */
using UnityEngine;

public class AdManager : MonoBehaviour {
    public static AdManager Instance { get; set; }
    public string bannerId;
    public string videoId;
    public string rewardedId;

    // Use this for initialization
    void Start () {
        // Instance is only assigned here in Start, so other scripts can reach it only after this
        // Start has run.
        if (Instance != null) {
            return;
        }
        Instance = this;
        DontDestroyOnLoad(gameObject);

        // GetInt returns 0 when NoAds was never saved, so ads load by default.
        if (PlayerPrefs.GetInt("NoAds") == 0)
        {
            admob.Admob.Instance().loadRewardedVideo(rewardedId);
            admob.Admob.Instance().initAdmob(bannerId, videoId);
            admob.Admob.Instance().loadInterstitial();
        }
    }
    
    public void ShowBanner()
    {
        if (PlayerPrefs.GetInt("NoAds") == 0)
            admob.Admob.Instance().showBannerRelative(admob.AdSize.SmartBanner, admob.AdPosition.TOP_CENTER, 5, "defaultBanner");
    }

    public void HideBanner()
    {
        admob.Admob.Instance().removeBanner("defaultBanner");
    }

    public void ShowVideo()
    {
        if (PlayerPrefs.GetInt("NoAds") == 0)
        {
            if (admob.Admob.Instance().isInterstitialReady())
            {
                admob.Admob.Instance().showInterstitial();
            }
            else
            {
               // Nothing is shown on this call; it queues a load for the next one.
               admob.Admob.Instance().loadInterstitial();
            }
        }
    }

    public void ShowReward()
    {
        
        if (admob.Admob.Instance().isRewardedVideoReady())
        {
            admob.Admob.Instance().showRewardedVideo();
            Debug.Log("Video Showed");
        }
        else
        {
            admob.Admob.Instance().loadRewardedVideo(rewardedId);
        }
        Debug.Log("Video Showed");
    }
    
    public bool isRewardedReady()
    {
        // Asking is not free of side effects: a false answer also starts a rewarded load.
        if (admob.Admob.Instance().isRewardedVideoReady())
        {
            return true;
        }
        else
        {
            admob.Admob.Instance().loadRewardedVideo(rewardedId);
            return false;
        }
    }

}
