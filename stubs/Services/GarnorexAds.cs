using UnityEngine;

/// <summary>
/// Stands in for the ad network SDK (banner and interstitial ads). It logs what it is asked and
/// shows nothing, as on a phone without the ad service.
/// </summary>
public static class GarnorexAds
{
    public static void ShowBannerAd()
    {
        Debug.Log("GarnorexAds: ShowBannerAd (no ad service, nothing shown)");
    }

    public static void HideBannerAd()
    {
        Debug.Log("GarnorexAds: HideBannerAd");
    }

    /// <summary>
    /// The rate is the percentage chance the caller gives an interstitial to appear.
    /// </summary>
    public static void ShowInterstitialAd(int rate)
    {
        Debug.Log("GarnorexAds: ShowInterstitialAd(" + rate + ") (no ad service, nothing shown)");
    }
}
