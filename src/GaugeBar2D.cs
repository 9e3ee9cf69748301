using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// It is for the 2D Gaugebar rotation and digital text
/// </summary>
public class GaugeBar2D : MonoBehaviour
{
    public bool digitalSpeedometer = false;

    private VehicleEngine vehicleEngine;

    /// <summary>
    /// 2D Speedometer front transform
    /// </summary>
    private Transform consoleLineSpeed;

    /// <summary>
    /// Digital Text
    /// </summary>
    private Text consoleDigitalSpeed;

    /// <summary>
    /// Test value for 2D rotation
    /// </summary>
    public float rotationValMult = 1;
    private float rotationValSpeed;
    private float prevSpeed;

    // Use this for initialization
    void Start()
    {
        // Without a player at Start the engine stays null and Update does nothing for the rest of
        // this object's life.
        if (GameManager.Player != null)
            vehicleEngine = GameManager.Player.VehicleEngine;

        consoleLineSpeed = transform.Find("SpeedIndicator");

        if (digitalSpeedometer)
        {
            consoleDigitalSpeed = transform.Find("SpeedText").GetComponent<Text>();
        }

        rotationValSpeed = 0;
        prevSpeed = 0;
    }

    // Update is called once per frame
    void Update()
    {
        if (vehicleEngine != null)
        {
            if (digitalSpeedometer)
            {
                // A multiplier above 1 shows the boosted speed; otherwise the speed without
                // effects is used, matching GaugeBarManager.
                if (GameManager.Player.SpeedMultiplier > 1.0f)
                    consoleDigitalSpeed.text = Mathf.Abs(Mathf.FloorToInt(GameManager.Player.Speed * GameManager.instance.DistanceUnitMult)).ToString();
                else
                    consoleDigitalSpeed.text = Mathf.Abs(Mathf.FloorToInt(GameManager.Player.SpeedWithoutEffects * GameManager.instance.DistanceUnitMult)).ToString();
            }
            else
            {
                // The needle turns by the change in speed since the last frame, so its angle
                // drifts with the total accumulated speed change rather than being set absolutely.
                rotationValSpeed = (vehicleEngine.Speed - prevSpeed) * rotationValMult;
                // Vector3.back makes increasing speed turn the needle clockwise.
                consoleLineSpeed.GetComponent<RectTransform>().Rotate(Vector3.back * rotationValSpeed);
                prevSpeed = vehicleEngine.Speed;
            }
        }
    }
}
