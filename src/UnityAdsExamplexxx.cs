/*
 * Shows Unity ads and switches AdMob ads around a rewarded video: the AdMob banner is removed when
 * the video starts, and the result callback either starts an AdMob interstitial or brings the
 * banner back.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using MyAdmobAds;

public class UnityAdsExamplexxx : MonoBehaviour
{
    [SerializeField] private bool enableTestMode;
    [SerializeField] private string androidGameId = "YOUR_ANDROID_GAME_ID";
    [SerializeField] private string iosGameId = "YOUR_IOS_GAME_ID";
    AdsAdmobUniversal admobAds = new AdsAdmobUniversal();

    
    public void ShowAd()
    {
        // If no ad is ready, nothing is shown and no retry is made.
        if (Advertisement.IsReady())
        {
            Advertisement.Show();
        }
    }

    public void ShowRewardedAd()
    {
        if (Advertisement.IsReady("rewardedVideo"))
        {
            var options = new ShowOptions {resultCallback = HandleShowResult};
            Advertisement.Show("rewardedVideo", options);
          
            // Runs right after Show is called, without waiting for the result.
            admobAds.BannerDestroy();
        }
    }


    void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            // Only a finished video leads to an interstitial; skipped and failed both restore the
            // banner.
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");
                admobAds.StartInterstitialAd();

                break;
            case ShowResult.Skipped:
               
                Debug.Log("The ad was skipped before reaching the end.");
                admobAds.BannerCreate();
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                admobAds.BannerCreate();
                break;
        }
    }
}
