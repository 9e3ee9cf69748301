/*
 * Sets the unit label on this object's Text, from the saved speedometer setting at start or from
 * later calls.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpeedUnit : MonoBehaviour
{

    void Start()
    {
        SetSpeedUnit(SaveManager.GetSpeedometerSetting());
    }

    public void SetSpeedUnit(int unitId)
    {
        // Objects without a Text component are left untouched.
        if (transform.GetComponent<Text>() != null)
        {
            // Setting 0 shows kmh, and any other value shows mph.
            if (unitId == 0)
            {
                transform.GetComponent<Text>().text = "kmh";
            }
            else
            {
                transform.GetComponent<Text>().text = "mph";
            }
        }
    }

    public void SetSpeedUnit(string unitText)
    {
        if (transform.GetComponent<Text>() != null)
        {
            transform.GetComponent<Text>().text = unitText;
        }
    }
}
