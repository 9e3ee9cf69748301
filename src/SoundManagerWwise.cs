/*
 * Posts the game's Wwise sounds. The first instance becomes the static instance, survives scene
 * loads and loads its bank. Copies that come with later scenes destroy themselves, so the static
 * helpers reach the one that loaded the bank. The string constants are the Wwise event, RTPC and
 * switch names handed to PlayEvent, StopEvent and AkSoundEngine.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// The game's sounds: one kept across scenes (later copies remove themselves), reached through
/// instance. Holds the Wwise event and RTPC names the scripts post.
/// </summary>
public class SoundManagerWwise : AudioMaster
{
    /// <summary>
    /// Set by the first Awake; the static helpers use it without a null check, so that Awake must
    /// have run first.
    /// </summary>
    public static SoundManagerWwise instance;

    #region Events
    public const string button_press = "Play_Button_Press";
    public const string car_unlock = "Play_Car_Unlock";
    public const string cash_effect = "Play_Cash_Effect";
    public const string coin = "Play_Coin";
    public const string spray = "Play_Spray";
    public const string rim_change = "Play_Rim_Change";
    public const string star_hit = "Play_Star_Hit";
    public const string tick_tock = "Play_Tick_Tock";
    public const string whoosh = "Play_Whoosh";
    public const string horn = "Play_Horn";
    public const string boost_car = "Play_Boost_Car";
    public const string slow_motion = "Play_Slow_Motion";
    public const string slow_motion_to_normal = "Play_Slow_Motion_To_Normal";
    public const string crash = "Play_Crash";
    public const string impact = "Play_Impact";
    public const string scratch = "Play_Scratch";
    public const string city_ambiance = "Play_City_Ambiance";
    public const string windWithSpeed = "Play_Wind_With_Speed";
    public const string tires = "Play_Tires";
    public const string engine_start_drive = "Play_Engine_Start_Drive";
    public const string engine_rpm = "Play_Engine_RPM";
    public const string engine_one_to_two = "Play_Engine_One_To_Two";
    public const string engine_two_to_three = "Play_Engine_Two_To_Three";
    public const string engine_three_to_four = "Play_Engine_Three_To_Four";
    public const string engine_four_to_five = "Play_Engine_Four_To_Five";
    public const string engine_five_to_four = "Play_Engine_Five_To_Four";
    public const string engine_four_to_three = "Play_Engine_Four_To_Three";
    public const string engine_three_to_two = "Play_Engine_Three_To_Two";
    public const string engine_two_to_one = "Play_Engine_Two_To_One";
    #endregion

    #region RTPCs and switches
    public const string rpmRateVariable = "RPM_Rate";
    public const string speedVariable = "Speed";
    public const string vehicleSwitchGroup = "Vehicle";
    #endregion

    private IEnumerator coinWithTime;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
            LoadBank();
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Picks the engine sounds of the vehicle with that index.
    /// </summary>
    public void SwitchTheAudio(int vehicleIndex)
    {
        // The switch value is "Vehicle" plus the index padded to two digits: index 3 selects
        // Vehicle03 and index 12 Vehicle12. It is set on this object, so it affects sounds posted
        // on it.
        AkSoundEngine.SetSwitch(vehicleSwitchGroup, string.Format("Vehicle{0:D2}", vehicleIndex), gameObject);
    }

    public void ChangeRTPCValue(string rtpcName, float value)
    {
        // Set without a game object, so the value is global to the sound engine.
        AkSoundEngine.SetRTPCValue(rtpcName, value);
    }

    /// <summary>
    /// Coins pouring in for the given seconds.
    /// </summary>
    public static void PlayCoinWithTime(float seconds)
    {
        // A new call replaces a running one, so the earlier wait cannot stop the coin sound
        // partway through the new pour.
        if (instance.coinWithTime != null)
            instance.StopCoroutine(instance.coinWithTime);
        instance.coinWithTime = instance.CoinWithTime(seconds);
        instance.StartCoroutine(instance.coinWithTime);
    }

    private IEnumerator CoinWithTime(float seconds)
    {
        PlayEvent(coin);
        // A real-time wait, so the pour lasts the given seconds even while timeScale is 0.
        yield return new WaitForSecondsRealtime(seconds);
        StopEvent(coin, 0);
    }

    public static void PlayEngineAudio()
    {
        // The engine loop is posted on the persistent object, so it continues across scene loads
        // until StopEngineAudio.
        instance.PlayEvent(engine_rpm);
    }

    public static void StopEngineAudio()
    {
        instance.StopEvent(engine_rpm, 1);
    }
}
