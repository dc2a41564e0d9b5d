/*
 * Loads a Google Mobile Ads interstitial and limits how often it is shown. RequestInterstitialAd
 * builds the ad, wires its four events and starts loading. ShowAd shows the ad only when a skip
 * counter has reached zero and the ad reports loaded. The close, load-failure and leaving events
 * all destroy the ad, so RequestInterstitialAd must run again before another ad can appear. Start
 * stores the component in the static Instance and keeps it alive across scene loads.
 */
using UnityEngine;
using System;
using GoogleMobileAds.Api;

public sealed class MonoPInvokeCallbackAttribute : Attribute
{
    public MonoPInvokeCallbackAttribute(Type type)
    {

    }
}

public class AdController : MonoBehaviour
{
    public static AdController Instance;

    public GameObject go_loadingOk;
    public GameObject go_showOk;

    private InterstitialAd ad_interstitial;

    //Evita que se llame a cada rato la publicidad
    private const int i_callStep = 2;
    /// <summary>
    /// Number of ShowAd calls still to skip. It starts at 0, so the first ShowAd call can show an
    /// ad.
    /// </summary>
    private int i_currentCall;

    // Use this for initialization
    public void Start()
    {
        Instance = this;
        DontDestroyOnLoad(this);
    }

    public void RequestInterstitialAd()
    {
        string s_unitId = "ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX";
        this.ad_interstitial = new InterstitialAd(s_unitId);

        this.ad_interstitial.OnAdLoaded += this.OnAdLoaded;
        this.ad_interstitial.OnAdClosed += this.OnAdClosed;
        this.ad_interstitial.OnAdFailedToLoad += this.OnAdFailedToLoad;
        this.ad_interstitial.OnAdLeavingApplication += this.OnAdLeavingApplication;

        AdRequest request = new AdRequest.Builder().Build();

        this.ad_interstitial.LoadAd(request);
    }

    public void ShowAd()
    {
        // With i_callStep 2, the calls run as attempt, skip, skip, attempt, so one call in three
        // tries to show an ad.
        if (this.i_currentCall > 0)
        {
            this.i_currentCall -= 1;
            return;
        }

        // The counter is reset before the null and loaded checks, so an attempt with no ready ad
        // still uses up its turn.
        this.i_currentCall = AdController.i_callStep;
        if (this.ad_interstitial == null)
        {
            return;
        }

        if (!this.ad_interstitial.IsLoaded())
        {
            return;
        }

        this.ad_interstitial.Show();

        if (this.go_showOk != null)
        {
            this.go_showOk.gameObject.SetActive(true);
        }
    }

    public void DestroyAd()
    {
        if (this.ad_interstitial == null)
        {
            return;
        }

        this.ad_interstitial.Destroy();
    }

    /// <summary>
    /// Makes the same checks as ShowAd without changing the counter, so a caller can ask whether an
    /// ad would appear.
    /// </summary>
    public bool ValidAd()
    {
        if (this.ad_interstitial == null)
        {
            return false;
        }

        if (!this.ad_interstitial.IsLoaded())
        {
            return false;
        }

        if (this.i_currentCall > 0)
        {
            return false;
        }

        return true;
    }

    public void ResetCalls()
    {
        this.i_currentCall = 0;
    }

    public void DebitCalls()
    {
        // This can push the counter below zero. ShowAd treats any value of zero or less as ready.
        this.i_currentCall -= 1;
    }

    private void OnAdLoaded(object sender, EventArgs args)
    {
        if (this.go_loadingOk != null)
        {
            this.go_loadingOk.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// A closed ad is destroyed, so the next ad needs a fresh RequestInterstitialAd.
    /// </summary>
    private void OnAdClosed(object sender, EventArgs args)
    {
        this.DestroyAd();
    }

    private void OnAdFailedToLoad(object sender, EventArgs args)
    {
        this.DestroyAd();
    }

    private void OnAdLeavingApplication(object sender, EventArgs args)
    {
        this.DestroyAd();
    }
}
