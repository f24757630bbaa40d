/*
 * Wraps Unity Ads rewarded video. One instance survives scene loads. ShowVideo plays the
 * "rewardedVideo" placement only on Android and only when it is ready. The callback leaves the
 * outcome in Result for UiManager.AgainLevel to read and clear.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class UnityAds : MonoBehaviour {
    public bool Result;
    public static UnityAds Instance{get;set;}

    void Start() {
        // A later copy returns without registering itself, but it is not destroyed.
        if (Instance != null)
        {
            return;
        }
        DontDestroyOnLoad(gameObject);
        Instance = this;
    }
    public void ShowVideo() {
        if (Application.platform == RuntimePlatform.Android)
            {
                if (Advertisement.IsReady("rewardedVideo"))
                {
                    Advertisement.Show("rewardedVideo", new ShowOptions {resultCallback = HandleAdResult});

                }
            }
    }
    void HandleAdResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("adlog Finished");
                // Only a fully watched ad sets Result; a skipped or failed ad clears it.
                Result = true;
                break;
            case ShowResult.Skipped:
                Debug.Log("adlog Skipped");
                Result = false;
                break;
            case ShowResult.Failed:
                Debug.Log("adlog Failed");
                Result = false;
                break;
        }
    }
    public bool IsAdReady() {
        return Advertisement.IsReady("rewardedVideo");
    }
}
