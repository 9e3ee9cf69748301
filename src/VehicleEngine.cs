/*
 * Simulates a geared engine. Each step, callers pass ChangeGear a signed throttle, which moves RPM
 * and shifts between gears 1 and 4. It then derives speed from RPM and the current ratio and
 * writes speed and steering speed to the player. Start turns the four customization indexes into
 * the top-gear ratio and the acceleration, braking and nitro multipliers, so CustomizationIndexes
 * must be set before Start for them to count. Staying at or below speed 40 for 60 seconds pauses
 * the game.
 */
using UnityEngine;
using System.Collections;

public class VehicleEngine : MonoBehaviour
{
    /// <summary>
    /// Indexed by gear; entry 4 is overwritten in Start from maxSpeedRatios.
    /// </summary>
    private float[] gearRatios = { 4.5f, 2.6f, 2.0f, 1.8f, 1.0f, 3.3f };
    private float axleGearRatio = 8f;
    private float rpmMin = 3000f;
    private float rpmMax = 10000f;
    private float rpmShiftUp = 6500f;
    private float accelerationMult;
    private float brakeDistMult;
    private float steeringMult;
    private float nitroMult;

    /// <summary>
    /// Lower ratios give more speed at the same RPM, so later entries raise the top speed.
    /// </summary>
    private float[] maxSpeedRatios = { 1.7f, 1.7f, 1.7f, 1.7f, 1.48f, 1.33f, 1.21f, 1.11f, 1.025f, 0.95f, 0.89f, 0.835f, 0.785f, 0.74f, 0.702f, 0.667f };

    public delegate void OnImpact();
    public OnImpact onImpact;
    public delegate void OnCrash(bool condition);
    public OnCrash onCrash;

    private Transform carTransform;
    private Vector3 carPosition;

    private float speed;
    private float rPM;
    private int gear;
    private float speedLock = -1;
    private bool isHardDrag;
    private bool lowSpeed;

    private int[] customizationIndexes = new int[4];

    private void Start()
    {
        speed = 0;
        rPM = 4000;
        gear = 1;
        carTransform = transform;
        carPosition = transform.position;

        // Every 30 points of the first index step one entry along the table, clamped to its end.
        // Example: 95 gives entry 3 (ratio 1.7) and 150 gives entry 5 (1.33), so top-gear speed
        // rises about 28 percent.
        gearRatios[4] = maxSpeedRatios[Mathf.Clamp(Mathf.FloorToInt(customizationIndexes[0] / 30f), 0, maxSpeedRatios.Length - 1)];
        // Example: indexes 100, 50 and 300 give acceleration 0.55, braking 1.5 and nitro 1.5.
        accelerationMult = customizationIndexes[1] / 400f + 0.3f;
        brakeDistMult = customizationIndexes[2] / 100f + 1f;
        nitroMult = customizationIndexes[3] / 600f + 1f;
    }

    /// <summary>
    /// Reset the speed.
    /// </summary>
    public void ResetTheSpeed()
    {
        speed = 0f;
        rPM = 4000;
        gear = 1;
    }

    /// <summary>
    /// Refresh the steering mult when coming from the game.
    /// </summary>
    public void RefreshSteeringMult(int steeringIndex)
    {
        steeringMult = steeringIndex * 0.09f + 0.5f;
    }

    /// <summary>
    /// Caculates the speed.
    /// </summary>
    /// <returns>Speed of the car</returns>
    private float CalculateSpeed()
    {
        // Example: 4000 RPM in gear 1 (ratio 2.6) gives 952 / 20.8, about 45.8. Since 0.00595 × 40
        // equals 0.238, CalculateRPM is its exact inverse.
        return (float)(0.00595 * rPM * 40 / (gearRatios[gear] * axleGearRatio));
    }

    public void LockTheSpeed(float value)
    {
        speedLock = value;
    }

    public void UnlockTheSpeed()
    {
        speedLock = -1;
    }

    /// <summary>
    /// Caculates the rpm.
    /// </summary>
    /// <returns>RPM</returns>
    private float CalculateRPM(float speed)
    {
        // Used on a shift to find the RPM that keeps the player's current speed under the new
        // gear's ratio.
        return speed * (gearRatios[gear] * axleGearRatio) / 0.238f;
    }

    /// <summary>
    /// Changes the gear according to the RPMMult coming from the game.
    /// </summary>
    /// <param name="RPMMult">Positive for accalarate, Negative for brake</param>
    public void ChangeGear(float RPMMult)
    {
        // RPM moves freely between the limits; at or past a limit, only a throttle that points
        // back inside is applied, so RPM cannot run further out.
        if ((rPM > rpmMin && rPM < rpmMax) || (RPMMult < 0 && rPM >= rpmMax) || (RPMMult > 0 && rPM <= rpmMin)) //Change the RPM according to the speedIndex
        {
            if (RPMMult < 0)
            {
                // Braking is scaled by the braking multiplier, so a higher braking index drops RPM
                // faster.
                RPMMult *= brakeDistMult;
            }
            else
            {
                switch (gear)
                {
                    case 0:
                        RPMMult *= (2f * accelerationMult);
                        break;
                    case 1:
                        RPMMult *= (1.5f * accelerationMult);
                        break;
                    case 2:
                        RPMMult *= (1.25f * accelerationMult);
                        break;
                    case 3:
                        RPMMult *= (0.75f * accelerationMult);
                        break;
                    case 4:
                        RPMMult *= (0.5f * accelerationMult);
                        break;
                    default:
                        break;
                }
            }

            // Dividing by gear + 1 makes RPM climb slower in higher gears. Example: gear 1,
            // throttle 1 and acceleration 0.55 give 1 × 1.5 × 0.55 × 50 / 2, about 20.6 RPM.
            rPM += (RPMMult * 50) / (gear + 1);
        }


        // Shifts up at rpmShiftUp, not rpmMax, and never past gear 4.
        if (rPM >= rpmShiftUp && gear < 4) //Change to a higher gear
        {
            gear += 1;
            rPM = CalculateRPM(GameManager.Player.SpeedWithoutEffects);
        }
        else if (rPM <= rpmMin && gear > 1) //Change to a lower gear
        {
            gear -= 1;
            rPM = CalculateRPM(GameManager.Player.SpeedWithoutEffects);

        }

        speed = CalculateSpeed(); //Calculates the speed by using RPM.

        // The coroutine sets lowSpeed before its first yield, so the flag is already true when
        // StartCoroutine returns and only one countdown runs at a time.
        if (speed <= 40 && !lowSpeed && gameObject.activeSelf)
        {
            StartCoroutine("LowSpeedEnum");
        }
        else if (speed > 40 && lowSpeed && gameObject.activeSelf)
        {
            StopCoroutine("LowSpeedEnum");
            lowSpeed = false;
        }

        GameManager.Player.SpeedWithoutEffects = speed;

        // Steering speed is a tenth of speed times steeringMult, floored at 5. Example:
        // steeringIndex 5 gives 0.95, and speed 100 then gives 9.5.
        GameManager.Player.steerSpeed = speed * steeringMult / 10 > 5 ? speed * steeringMult / 10 : 5;
    }

    IEnumerator LowSpeedEnum()
    {
        lowSpeed = true;
        yield return new WaitForSeconds(60);
        GameManager.MenuManager.PauseGame();
        lowSpeed = false;
    }

    /// <summary>
    /// Calculate the estimated duration to brake according to braking power
    /// </summary>
    /// <returns>Braking duration</returns>
    public float GetBrakingDuration()
    {
        // Example: a braking multiplier of 1.5 gives about 13.3.
        return 20 / brakeDistMult;
    }

    public int[] CustomizationIndexes
    {
        get
        {
            return customizationIndexes;
        }

        set
        {
            customizationIndexes = value;
        }
    }

    public Transform CarTransform
    {
        get
        {
            return carTransform;
        }

        set
        {
            carTransform = value;
        }
    }

    public float RPM
    {
        get
        {
            return rPM;
        }

        set
        {
            rPM = value;
        }
    }

    public float Speed
    {
        get
        {
            return speed;
        }

        set
        {
            speed = value;
        }
    }

    public Vector3 CarPosition
    {
        get
        {
            return carPosition;
        }

        set
        {
            carPosition = value;
        }
    }

    public bool IsHardDrag
    {
        get
        {
            return isHardDrag;
        }

        set
        {
            isHardDrag = value;
        }
    }

    public float NitroMult
    {
        get
        {
            return nitroMult;
        }

        set
        {
            nitroMult = value;
        }
    }
}
