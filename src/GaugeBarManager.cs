using UnityEngine;
/// <summary>
/// It is for gaugeBar transforms and their functions
/// </summary>
public class GaugeBarManager : MonoBehaviour
{
    private GaugeBar[] gaugeBars;
    private SpeedUnit[] speedUnits;
    /// <summary>
    /// It is for engine's simulated rpm values, which is for analog speedometers
    /// </summary>
    private VehicleAudioWwise vehicleAudioWwise;
    // Use this for initialization
    private void Start()
    {
        // Assumes the player and its model exist at Start; the rpm source must carry a
        // VehicleAudioWwise.
        vehicleAudioWwise = GameManager.Player.VehicleModel.transform.GetComponent<VehicleAudioWwise>();
        //Get all the GaugeBars under GaugeBarManager
        gaugeBars = GetComponentsInChildren<GaugeBar>();
        // Gauges and units are gathered once; children added later are not updated.
        speedUnits = GetComponentsInChildren<SpeedUnit>();
    }

    /// <summary>
    /// Sets the unit text of all speed units under GaugeBarManager
    /// </summary>
    /// <param name="unitText"></param>
    public void SetSpeedUnits(string unitText)
    {
        foreach (SpeedUnit _speedUnit in speedUnits)
        {
            _speedUnit.SetSpeedUnit(unitText);
        }
    }

    // Update is called once per frame
    private void Update()
    {
        foreach (GaugeBar _gaugeBar in gaugeBars)
        {
            //Call ChangeRotationOfTheTransform in GaugeBar with a speed value, if speed multiplier is using speed with negative effects
            if (GameManager.Player.SpeedMultiplier > 1.0f)
                _gaugeBar.ChangeRotationOfTheTransform(GameManager.Player.Speed * GameManager.instance.DistanceUnitMult, vehicleAudioWwise.simulatedEngineRpm);
            else
                //Standart speed value, if speed multiplier is negative effects
                _gaugeBar.ChangeRotationOfTheTransform(GameManager.Player.SpeedWithoutEffects * GameManager.instance.DistanceUnitMult, vehicleAudioWwise.simulatedEngineRpm);
        }
    }
}
