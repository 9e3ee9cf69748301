using UnityEngine;

/// <summary>
/// Stands in for the Unity Ads rewarded-video SDK. Asked for a video, it logs the request and
/// reports the video watched to the results screen that asked (RestartMenu.OnWatchVideoCompleted);
/// the reward is that screen's to give.
/// </summary>
public class GarnorexUnityAds
{
    private static GarnorexUnityAds instance;

    public static GarnorexUnityAds Instance
    {
        get
        {
            if (instance == null)
                instance = new GarnorexUnityAds();
            return instance;
        }
    }

    public void ShowRewardedAd(int placement)
    {
        Debug.Log("GarnorexUnityAds: ShowRewardedAd(" + placement + ")");
        RestartMenu resultsScreen = Object.FindObjectOfType<RestartMenu>();
        if (resultsScreen == null)
        {
            Debug.Log("GarnorexUnityAds: no results screen to report to");
            return;
        }
        Debug.Log("GarnorexUnityAds: video watched");
        resultsScreen.OnWatchVideoCompleted();
    }
}
