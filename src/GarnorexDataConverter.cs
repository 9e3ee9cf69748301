/*
 * Turns a received GarnorexData into typed settings held in private fields and exposed through
 * read-only properties. Init sets starting values first, and ConvertDataToMeaningfulValues then
 * overwrites them from the data's lists by fixed index. After conversion it may store the version
 * number through SaveManager. TestTheData logs every field and expects a conversion to have filled
 * the reward array.
 */
using UnityEngine;

public class GarnorexDataConverter {

    private int[] inAppRewards;
    private int normalInterstitialPercentage;
    private int timeAttackInterstitialPercentage;
    private int jsonVersion;
    private int colorID;
    private bool needToSaveTheData;
    private bool bannerEnabler;
    private bool removeAdsEnabler;
	private bool onlyForInAppPurchasers;
	private string discountCampaignMessage;
	private int houseAdInterstitialPercentage;

    public GarnorexDataConverter () {
        
    }

    /// <summary>
    /// Loads the stored version and sets fallback ad percentages and flags, so the getters have
    /// values if conversion never runs or fails early; inAppRewards stays null until conversion.
    /// </summary>
    public void Init () {
        jsonVersion = SaveManager.GetJSONVersion();

        normalInterstitialPercentage = 94;
        timeAttackInterstitialPercentage = 70;
		houseAdInterstitialPercentage = 0;

        bannerEnabler = false;
        removeAdsEnabler = false;
    }

	/// <summary>
	/// Copies values by fixed list position, so a list shorter than expected throws
	/// ArgumentOutOfRangeException, which is caught and logged. Fields assigned before the failing
	/// index keep their new values, later ones keep their earlier values, and nothing is saved.
	/// </summary>
	public void ConvertDataToMeaningfulValues (GarnorexData receivedData) {
        try {
            // A fresh array is made on each call; with only three float entries it ends as [a, b,
            // c, 0] when index 3 throws.
            inAppRewards = new int[4];

			for (int i = 0; i < inAppRewards.Length; i++)
				inAppRewards[i] = (int)receivedData.FloatValues[i].GetValue();

			normalInterstitialPercentage = receivedData.IntegerValues[2].GetValue();
			timeAttackInterstitialPercentage = receivedData.IntegerValues[3].GetValue();
			houseAdInterstitialPercentage = receivedData.IntegerValues [4].GetValue ();

			jsonVersion = receivedData.IntegerValues[0].GetValue();
			colorID = receivedData.IntegerValues[1].GetValue();

			needToSaveTheData = receivedData.BoolValues[0].GetValue();
			bannerEnabler = receivedData.BoolValues[1].GetValue();
			onlyForInAppPurchasers = receivedData.BoolValues[2].GetValue();
			removeAdsEnabler = receivedData.BoolValues[3].GetValue();
			discountCampaignMessage = receivedData.StringValues[0].GetValue();

            SaveDataToPlayerPrefs();
        }
        catch (System.Exception e) {
            Debug.LogError ("JSON problem: " + e);
        }
    }

    /// <summary>
    /// Needs a prior conversion that reached the reward array, since indexing a null array throws.
    /// </summary>
    public void TestTheData () {
        Debug.Log ("JSON Version: " + jsonVersion );
        Debug.Log ("In App 0: " + inAppRewards [0]);
        Debug.Log ("In App 1: " + inAppRewards [1]);
        Debug.Log ("In App 2: " + inAppRewards [2]);
        Debug.Log ("In App 3: " + inAppRewards [3]);
		Debug.Log ("Normal Interstitial Percentage: " + normalInterstitialPercentage);
		Debug.Log ("TimeAttack Interstitial Percentage: " + timeAttackInterstitialPercentage);
		Debug.Log ("House Ads Interstitial Percentage: " + houseAdInterstitialPercentage);
        Debug.Log ("Color ID: " + colorID);
        Debug.Log ("Need for Save: " + needToSaveTheData);
        Debug.Log ("Banner Enabler: " + bannerEnabler);
		Debug.Log ("In App Purchaser Campaign: " + onlyForInAppPurchasers);
		Debug.Log ("Remove Ads Enabler: " + removeAdsEnabler);
		Debug.Log ("Discount Campaign Message: " + discountCampaignMessage);
    }

    /// <summary>
    /// Only the version number is persisted, and only when the received data's first bool is true.
    /// </summary>
    private void SaveDataToPlayerPrefs () {
        if (needToSaveTheData) {
            SaveManager.SaveJSONVersion (jsonVersion);
        }
    }

    public int[] InAppRewards{
        get { return inAppRewards; }
    }

    public int NormalInterstitialPercentage {
        get { return normalInterstitialPercentage; }
    }

    public int TimeAttackInterstitialPercentage {
        get { return timeAttackInterstitialPercentage; }
    }

    public int JsonVersion {
        get { return jsonVersion; }
    }

    public int ColorID {
        get { return colorID; }
    }

    public bool NeedToSaveTheData {
        get {return needToSaveTheData;}
    }

    public bool BannerEnabler {
        get { return bannerEnabler; }
    }

    public bool RemoveAdsEnabler {
        get { return removeAdsEnabler; }
    }

	public bool OnlyForInAppPurchasers {
        get { return onlyForInAppPurchasers; }
    }

	public string DiscountCampaignMessage {
        get { return discountCampaignMessage; }
    }

	public int HouseAdInterstitialPercentage {
        get { return houseAdInterstitialPercentage; }
    }
}
