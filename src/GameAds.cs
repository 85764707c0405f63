using UnityEngine;
using UnityEngine.UI;
using MyAdmobAds;
using UnityEngine.SceneManagement;

/// <summary>
/// Routes full-screen ads by scene: Ogury in the game UI scene, AdMob everywhere else.
/// </summary>
public class GameAds : MonoBehaviour
{

    AdsAdmobUniversal admobx = new AdsAdmobUniversal();
    public AdsOgury adsOgury;
    public bool ShowBannerOnStart;
    public GameObject ShowOffer;
    void Awake()
    {

        admobx.Init();

    }

    public void Start()
    {
        admobx.Init();
        admobx.StartInterstitialAd();
        admobx.LoadInterstitialAd();

        if(ShowBannerOnStart == true)
        {
            admobx.BannerCreate();
        }
    }

    public void showINTERS()
    {
        // The scene name must match exactly, or this scene falls through to the AdMob
        // interstitial.
        if(SceneManager.GetActiveScene().name == "1_gameUi")
        {
            adsOgury.ServeAdsGameUi();
        }
        else
        {
            admobx.ShowInterstitialAd();
        }

    }

    /// <summary>
    /// Always AdMob, whatever scene is active.
    /// </summary>
    public void ShowInterAltirnative()
    {
        admobx.ShowInterstitialAd();
    }
    public void ShowBanner()
    {
        admobx.BannerCreate();
    }
    public void HideBanner()
    {
        admobx.BannerDestroy();
    }

}
