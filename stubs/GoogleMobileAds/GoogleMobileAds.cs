// Stand-in for Google Mobile Ads (GoogleMobileAds.Api): no ad service and no network. Each call writes what
// it does to the log; an ad loads at once, and an interstitial, having nothing to show, closes as soon as it
// is shown. With ADS_NO_FILL=1 in the environment, or NoFill set, every interstitial fails to load.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static void Initialize(string appId) => Debug.Log("Ads: initialize " + appId);
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize();
    }

    public enum AdPosition
    {
        Bottom
    }

    public class BannerView
    {
        readonly string adUnitId;

        public BannerView(string adUnitId, AdSize size, AdPosition position)
        {
            this.adUnitId = adUnitId;
        }

        public void LoadAd(AdRequest request) => Debug.Log("Ads: banner " + adUnitId + " loaded");
        public void Destroy() => Debug.Log("Ads: banner " + adUnitId + " destroyed");
    }

    public class InterstitialAd
    {
        readonly string adUnitId;
        bool loaded;
        public static bool NoFill = Environment.GetEnvironmentVariable("ADS_NO_FILL") == "1";
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdFailedToLoad;

        public InterstitialAd(string adUnitId)
        {
            this.adUnitId = adUnitId;
        }

        public void LoadAd(AdRequest request)
        {
            loaded = !NoFill;
            Debug.Log("Ads: interstitial " + adUnitId + (loaded ? " loaded" : " failed to load: no fill"));
            if (!loaded) OnAdFailedToLoad?.Invoke(this, EventArgs.Empty);
        }

        public bool IsLoaded() => loaded;

        public void Show()
        {
            Debug.Log("Ads: interstitial " + adUnitId + " shown and closed");
            loaded = false;
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }

        public void Destroy() => Debug.Log("Ads: interstitial " + adUnitId + " destroyed");
    }
}
