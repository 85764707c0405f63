// Stand-in for the game's ad wrappers (MyAdmobAds.AdsAdmobUniversal, MyAdmobAds.AdsOgury): they record what was
// asked and show no ad.
using System.Collections.Generic;
using UnityEngine;

namespace MyAdmobAds
{
    public class AdsAdmobUniversal
    {
        /// <summary>The calls of every instance, in order, by method name.</summary>
        public static List<string> Calls = new List<string>();
        public void Init() => Calls.Add("Init");
        public void StartInterstitialAd() => Calls.Add("StartInterstitialAd");
        public void LoadInterstitialAd() => Calls.Add("LoadInterstitialAd");
        public void ShowInterstitialAd() => Calls.Add("ShowInterstitialAd");
        public void BannerCreate() => Calls.Add("BannerCreate");
        public void BannerDestroy() => Calls.Add("BannerDestroy");
    }

    public class AdsOgury : MonoBehaviour
    {
        public static int Served;
        public void ServeAdsGameUi() => Served++;
    }
}
