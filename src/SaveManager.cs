using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Everything the game keeps between runs, in ObscuredPrefs under keys built from the arguments.
/// Unlock keys are stored as the caller gives them plus "Unlocked" (CustomizationForGame checks
/// that key with ObscuredPrefs.HasKey). The first vehicle and the first level read as unlocked.
/// </summary>
public static class SaveManager
{
    private const string FirstVehicleKey = "Vehicle00";
    private const string FirstLevelKey = "Level1";

    #region Coins
    public static int CoinCount
    {
        get { return ObscuredPrefs.GetInt("Coins", 0); }
        private set { ObscuredPrefs.SetInt("Coins", value); }
    }

    /// <summary>
    /// Banks the coins and rolls the top bar's coin text to the new total.
    /// </summary>
    public static void AddCoins(int amount)
    {
        CoinCount += amount;
        PlayCoinAnimationAndSetText();
    }

    /// <summary>
    /// Banks the coins; the top bar keeps its text until PlayCoinAnimationAndSetText.
    /// </summary>
    public static void AddCoinsWithoutAnimation(int amount)
    {
        CoinCount += amount;
    }

    public static void DecreaseCoins(int amount)
    {
        CoinCount -= amount;
        PlayCoinAnimationAndSetText();
    }

    public static bool HasSufficientCoins(int price)
    {
        return CoinCount >= price;
    }

    /// <summary>
    /// Rolls the top bar's coin text from what it shows to the saved total.
    /// </summary>
    public static void PlayCoinAnimationAndSetText()
    {
        if (TopMenuManager.Instance != null)
            TopMenuManager.Instance.SetCoinText();
    }
    #endregion

    #region Unlocks and customization
    /// <summary>
    /// 1 means unlocked. Unset keys read 0, except the first vehicle and the first level.
    /// </summary>
    public static int GetUnlockValue(string key)
    {
        int unset = (key == FirstVehicleKey || key == FirstLevelKey) ? 1 : 0;
        return ObscuredPrefs.GetInt(key + "Unlocked", unset);
    }

    public static void SaveUnlockValue(string key, int value)
    {
        ObscuredPrefs.SetInt(key + "Unlocked", value);
    }

    /// <summary>
    /// Upgrade slots ("VehicleNN") read -1 (not bought) when unset; visual slots
    /// ("VehicleVisualNN") read 0, the first paint or rim.
    /// </summary>
    public static int GetCustomizationItem(string vehicleKey, int slot)
    {
        int unset = vehicleKey.StartsWith("VehicleVisual") ? 0 : -1;
        return ObscuredPrefs.GetInt(vehicleKey + "Customization-" + slot, unset);
    }

    public static void SaveCustomizationItem(string vehicleKey, int slot, int value)
    {
        ObscuredPrefs.SetInt(vehicleKey + "Customization-" + slot, value);
    }
    #endregion

    #region Progress
    public static int GetLastPlayedCar()
    {
        return ObscuredPrefs.GetInt("LastPlayedVehicle", 0);
    }

    public static void SaveLastPlayedVehicle(int carIndex)
    {
        ObscuredPrefs.SetInt("LastPlayedVehicle", carIndex);
    }

    public static int GetLastPlayedLevel()
    {
        return ObscuredPrefs.GetInt("LastPlayedLevel", 0);
    }

    public static void SaveLastPlayedLevel(int levelIndex)
    {
        ObscuredPrefs.SetInt("LastPlayedLevel", levelIndex);
    }

    public static float GetGameModeScore(string gameMode)
    {
        return ObscuredPrefs.GetFloat(gameMode + "BestScore", 0);
    }

    public static void SetGameModeScore(string gameMode, float score)
    {
        ObscuredPrefs.SetFloat(gameMode + "BestScore", score);
    }

    /// <summary>
    /// The longest run on one level.
    /// </summary>
    public static int GetTotalDistance(string levelName)
    {
        return ObscuredPrefs.GetInt(levelName + "TotalDistance", 0);
    }

    public static void SetTotalDistance(string levelName, int distance)
    {
        ObscuredPrefs.SetInt(levelName + "TotalDistance", distance);
    }

    /// <summary>
    /// The distance of all runs together, in thousands of distance units.
    /// </summary>
    public static float GetTotalDistance()
    {
        return ObscuredPrefs.GetFloat("TotalDistance", 0);
    }

    public static void SaveTotalDistance(float distance)
    {
        ObscuredPrefs.SetFloat("TotalDistance", distance);
    }

    public static float GetTotalPlayTime()
    {
        return ObscuredPrefs.GetFloat("TotalPlayTime", 0);
    }

    public static void SaveTotalPlayTime(float seconds)
    {
        ObscuredPrefs.SetFloat("TotalPlayTime", seconds);
    }

    public static float GetTotalHighSpeedTime()
    {
        return ObscuredPrefs.GetFloat("TotalHighSpeedTime", 0);
    }

    public static void SaveTotalHighSpeedTime(float seconds)
    {
        ObscuredPrefs.SetFloat("TotalHighSpeedTime", seconds);
    }

    public static float GetTotalOpposingLaneTime()
    {
        return ObscuredPrefs.GetFloat("TotalOpposingLaneTime", 0);
    }

    public static void SaveTotalOpposingLaneTime(float seconds)
    {
        ObscuredPrefs.SetFloat("TotalOpposingLaneTime", seconds);
    }

    public static float GetTotalNitroTime()
    {
        return ObscuredPrefs.GetFloat("TotalNitroTime", 0);
    }

    public static void SaveTotalNitroTime(float seconds)
    {
        ObscuredPrefs.SetFloat("TotalNitroTime", seconds);
    }

    public static int GetLevelEndCount()
    {
        return ObscuredPrefs.GetInt("LevelEndCount", 0);
    }

    public static void IncreaseLevelEndCount()
    {
        ObscuredPrefs.SetInt("LevelEndCount", GetLevelEndCount() + 1);
    }

    public static float GetExperiencePoints()
    {
        return ObscuredPrefs.GetFloat("ExperiencePoints", 0);
    }

    public static void SetExperiencePoints(float points)
    {
        ObscuredPrefs.SetFloat("ExperiencePoints", points);
    }
    #endregion

    #region Daily bonus
    /// <summary>
    /// The last claim as DateTime.ToBinary; unset reads 0, long before any claim.
    /// </summary>
    public static long GetDateTime()
    {
        return long.Parse(ObscuredPrefs.GetString("BonusDateTime", "0"));
    }

    public static void SetDateTime(long dateTime)
    {
        ObscuredPrefs.SetString("BonusDateTime", dateTime.ToString());
    }

    public static int GetBonusIndex()
    {
        return ObscuredPrefs.GetInt("BonusIndex", 0);
    }

    public static void SetBonusIndex(int index)
    {
        ObscuredPrefs.SetInt("BonusIndex", index);
    }

    /// <summary>
    /// The one-off bonuses besides the daily one.
    /// </summary>
    public static readonly string[] AvailableBonusses = { "RateUs" };

    public static bool GetBonusAvailability(string bonus)
    {
        return ObscuredPrefs.GetInt(bonus + "BonusAvailable", 0) == 1;
    }
    #endregion

    #region Settings
    /// <summary>
    /// True until the first-launch character menu is left.
    /// </summary>
    public static bool GetFirstLaunch()
    {
        return ObscuredPrefs.GetInt("FirstLaunch", 1) == 1;
    }

    public static void SetFirstLaunch(bool firstLaunch)
    {
        ObscuredPrefs.SetInt("FirstLaunch", firstLaunch ? 1 : 0);
    }

    public static bool GetAutoSpeedOption()
    {
        return ObscuredPrefs.GetInt("AutoSpeedOption", 0) == 1;
    }

    /// <summary>
    /// 0 tilt, any other value the steering control.
    /// </summary>
    public static int GetVehicleControlSetting()
    {
        return ObscuredPrefs.GetInt("VehicleControlSetting", 0);
    }

    /// <summary>
    /// 0 kmh, any other value mph.
    /// </summary>
    public static int GetSpeedometerSetting()
    {
        return ObscuredPrefs.GetInt("SpeedometerSetting", 0);
    }

    /// <summary>
    /// Steering sensitivity 0..10; unset reads the middle.
    /// </summary>
    public static int GetSteeringSetting()
    {
        return ObscuredPrefs.GetInt("SteeringSetting", 5);
    }
    #endregion

    #region Remote settings
    public static int GetJSONVersion()
    {
        return ObscuredPrefs.GetInt("JSONVersion", 0);
    }

    public static void SaveJSONVersion(int version)
    {
        ObscuredPrefs.SetInt("JSONVersion", version);
    }
    #endregion
}
