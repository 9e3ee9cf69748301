/*
 * Fills a stats panel with lifetime totals read from SaveManager. Awake caches five value texts by
 * fixed child paths. Every OnEnable refreshes them: distance is shown with one decimal, and time
 * values go through TimeConverter. From the second enable onward it also switches on a secondary
 * camera and hides the Player layer from the main camera.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// It is for the GamePlayData Panel of FRE, this classs is helps to show player's game play data
/// </summary>
public class GamePlayData : MonoBehaviour
{
    /// <summary>
    /// The first enable skips the camera changes and only sets this flag.
    /// </summary>
    private bool enabledBefore;
    private Text totalTimePlayed;
    private Text totalDistance;
    private Text totalOpposingLane;
    private Text totalHighSpeedTime;
    private Text totalNitroTime;

    private void Awake()
    {
        totalTimePlayed = transform.Find("PlayerDataTable/TotalTimePlayed/Value").GetComponent<Text>();
        totalDistance = transform.Find("PlayerDataTable/TotalDistance/Value").GetComponent<Text>();
        totalOpposingLane = transform.Find("PlayerDataTable/TotalOpposingLane/Value").GetComponent<Text>();
        totalHighSpeedTime = transform.Find("PlayerDataTable/TotalHighSpeedTime/Value").GetComponent<Text>();
        totalNitroTime = transform.Find("PlayerDataTable/TotalNitroTime/Value").GetComponent<Text>();
    }

    /// <summary>
    /// Assigning front-end data texts
    /// </summary>
    private void OnEnable()
    {
        if (enabledBefore)
        {
            CameraListManager.instance.TurnOnOffSecondCamera(2, true);
            // This clears one bit of the culling mask. For a Player layer of 8, the mask is ANDed
            // with ~256 and every other layer keeps its state.
            Camera.main.cullingMask &= ~(1 << LayerMask.NameToLayer("Player"));
        }
        else
            enabledBefore = true;

        totalTimePlayed.text = TimeConverter(SaveManager.GetTotalPlayTime());

        totalDistance.text = SaveManager.GetTotalDistance().ToString("F1");

        totalOpposingLane.text = TimeConverter(SaveManager.GetTotalOpposingLaneTime());

        totalHighSpeedTime.text = TimeConverter(SaveManager.GetTotalHighSpeedTime());

        totalNitroTime.text = TimeConverter(SaveManager.GetTotalNitroTime());
    }

    /// <summary>
    /// Converter for playtimes
    /// </summary>
    /// <param name="seconds"></param>
    /// <returns></returns>
    private string TimeConverter(float seconds)
    {
        // Hours is the hour component (0–23), so whole days do not appear. For example, 3725 s
        // gives "01:02:05".
        var time = System.TimeSpan.FromSeconds(seconds);
        return string.Format("{0:D2}:{1:D2}:{2:D2}",
            time.Hours, time.Minutes, time.Seconds);
    }
}
