/*
 * Drives an AdsAdmobUniversal instance: Start prepares and loads an interstitial and creates a
 * banner when ShowBannerOnStart is set. showINTERS chooses the network by active scene, sending
 * "1_gameUi" to the AdsOgury component and every other scene to AdMob.
 */
using UnityEngine;
using UnityEngine.UI;
using MyAdmobAds;
using UnityEngine.SceneManagement;

public class GameAds : MonoBehaviour
{

    /// <summary>
    /// Created together with the component, so Awake can call Init before Start runs.
    /// </summary>
    AdsAdmobUniversal admobAds = new AdsAdmobUniversal();
    public AdsOgury adsOgury;
    public bool ShowBannerOnStart;
    public GameObject ShowOffer;
    void Awake()
    {

        admobAds.Init();

    }

    public void Start()
    {
        admobAds.Init();
        admobAds.StartInterstitialAd();
        admobAds.LoadInterstitialAd();

        if(ShowBannerOnStart == true)
        {
            admobAds.BannerCreate();
        }
    }

    public void showINTERS()
    {
        // An exact name match; renaming that scene sends its interstitials to AdMob.
        if(SceneManager.GetActiveScene().name == "1_gameUi")
        {
            adsOgury.ServeAdsGameUi();
        }
        else
        {
            admobAds.ShowInterstitialAd();
        }

    }

    public void ShowInterAltirnative()
    {
        admobAds.ShowInterstitialAd();
    }
    public void ShowBanner()
    {
        admobAds.BannerCreate();
    }
    public void HideBanner()
    {
        admobAds.BannerDestroy();
    }

}
