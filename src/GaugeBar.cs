using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Controls the GaugeBars's rotation(For analog speedometers only), Also it is updating the side bar and digital text for digital speedometers
/// </summary>
public class GaugeBar : MonoBehaviour
{
    public bool digitalSpeedometer = false;
    public bool isRPM = false;
    private Vector3 currentDegree = new Vector3(0, 0, 0);
    private Quaternion _targetRotation;

    private Text consoleDigitalSpeed;

    private Image consoleDigitalBar;

    private float calculationValue;

    public float fullBarSpeed = 360.0f;

    private float rotationSpeed = 100;

    private void Awake()
    {
        currentDegree = new Vector3(0, 0, 0);
        consoleDigitalSpeed = GetComponentInChildren<Text>();
        var digiBar = transform.Find("BarHolder/Bar");

        if (digiBar != null)
            consoleDigitalBar = digiBar.GetComponent<Image>();
    }

    /// <summary>
    /// Executed and called from GaugeBarManager
    /// </summary>
    /// <param name="speed">Player vehicle's speed to visualise at all gauge bar instance</param>
    /// <param name="rpm">Simulated engine rpm for rpm gauges</param>
    public void ChangeRotationOfTheTransform(float speed, float rpm)
    {
        //Assing all gaugebars' value to an existing variable
        calculationValue = isRPM ? rpm : speed;

        if (!digitalSpeedometer)
        {
            // The value maps linearly onto a full turn, so at fullBarSpeed the needle sits at 360
            // degrees; for example, 180 with the default 360 gives 180 degrees.
            currentDegree.y = calculationValue * 360 / fullBarSpeed;
            _targetRotation = Quaternion.Euler(currentDegree);

            // The needle turns at most 100 degrees per second toward the target, which smooths
            // sudden jumps.
            transform.localRotation = Quaternion.RotateTowards(transform.localRotation, _targetRotation, (rotationSpeed * Time.deltaTime));
        }
        else
        {
            if (consoleDigitalSpeed != null)
            {
                // Truncated to an integer and shown without sign, so negative values read as
                // positive.
                consoleDigitalSpeed.text = Mathf.Abs(Mathf.FloorToInt(calculationValue)).ToString();
            }

            if (consoleDigitalBar != null)
            {
                // fillAmount is clamped by Unity UI, so values above fullBarSpeed just show a full
                // bar.
                consoleDigitalBar.fillAmount = (calculationValue / fullBarSpeed);
            }
        }
    }
}
