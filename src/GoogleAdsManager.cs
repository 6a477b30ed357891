using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using GoogleMobileAds.Api;

public class GoogleAdsManager : MonoBehaviour
{
	private BannerView bannerView;
	private InterstitialAd interstitialAd;
	private bool interFailed;

	[SerializeField] private UnityEvent OnClose;

	// Use this for initialization
	public void Start()
	{
		MobileAds.Initialize("YOUR_ADMOB_APP_ID");
	}

    public void RequestBanner()
    {
  #if UNITY_EDITOR
        string adUnitId = "unused";
        #elif UNITY_ANDROID
string adUnitId = "YOUR_BANNER_AD_UNIT_ID";
#elif UNITY_IPHONE
string adUnitId = "INSERT_IOS_BANNER_AD_UNIT_ID_HERE";
#else
        string adUnitId = "unexpected_platform";
        #endif

        // Create a 320x50 banner at the bottom of the screen.
        this.bannerView = new BannerView(adUnitId, AdSize.Banner, AdPosition.Bottom);
        // Create an empty ad request.
        AdRequest request = new AdRequest.Builder().Build();
        // Load the banner with the request.
        this.bannerView.LoadAd(request);
    }
    
    public void RequestInter()
    {
#if UNITY_EDITOR
        string adUnitId = "unused";
#elif UNITY_IOS
        string adUnitId = "YOUR_INTERSTITIAL_AD_UNIT_ID";
#elif UNITY_ANDROID
      string adUnitId = "YOUR_INTERSTITIAL_AD_UNIT_ID";
#else
        string adUnitId = "unexpected_platform";
#endif

        this.interstitialAd = new InterstitialAd(adUnitId);
        interFailed = false;

        //=== event =====
        this.interstitialAd.OnAdClosed += HandleOnAdClosed;
        this.interstitialAd.OnAdFailedToLoad += HandleOnAdFailedToLoad;

        // Create an empty ad request.
        AdRequest request = new AdRequest.Builder().Build();
        // Load the interstitial with the request.
        this.interstitialAd.LoadAd(request);
    }

    public void RemoveBannerAds()
    {
        this.bannerView.Destroy();
    }

    public void HandleOnAdClosed(object sender, EventArgs args)
    {
        this.interstitialAd.Destroy();
        OnClose.Invoke();
    }

    public void HandleOnAdFailedToLoad(object sender, EventArgs args)
    {
        interFailed = true;
    }

    public void ShowInter()
    {
        RequestInter();
        StartCoroutine(ShowInterAds());
    }

    private IEnumerator ShowInterAds()
    {
        while (!interstitialAd.IsLoaded())
        {
            // Without an ad the caller still gets its close callback.
            if (interFailed)
            {
                HandleOnAdClosed(this, EventArgs.Empty);
                yield break;
            }
            yield return null;
        }

        this.interstitialAd.Show();
    }
}
