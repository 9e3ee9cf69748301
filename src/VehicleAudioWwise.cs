using System;
using UnityEngine;

/// <summary>
/// Controls the behaviours and states of the vehicle sound with Unity 4.3's WheelCollider functions 
/// and Wwise solution depending on their functions.
/// </summary>
public class VehicleAudioWwise : MonoBehaviour
{
    /// <summary>
    /// Contains the references of the to the vehicle engine prefab
    /// </summary>
    public VehicleEngine VehicleEngine
    {
        get
        {
            return vehicleEngine;
        }
        set
        {
            vehicleEngine = value;
        }
    }

    [Space(2)]
    public Engine engine = new Engine();
    [Space(2)]
    public Drags drags = new Drags();

    private VehicleEngine vehicleEngine;
    private float m_engineRpm;
    private float m_engineRpmDamp;
    private float m_wheelsRpm;
    /// <summary>
    /// Caps how fast the wheel rpm may follow speed: 10000 per second, i.e. a speed change of 100
    /// per second.
    /// </summary>
    private float wheelsRpmChangeRateLimit = 10000;
    private int m_gear;
    private int m_lastGear;
    private float m_lastScratchTime;

    void Start()
    {
        //Assing variables when script starting and Get references
        vehicleEngine = transform.GetComponent<VehicleEngine>();
        // Subscribed here but never unsubscribed.
        vehicleEngine.onImpact += DoImpactAudio;
        vehicleEngine.onCrash += DoCrashAudio;

        //Minimum gear size will be two
        if (engine.gears < 2)
            engine.gears = 2;

        m_engineRpmDamp = engine.gearUpRpmRate;

        m_wheelsRpm = 0;

        // The menu scene shows the car without driving it, so no engine audio starts there.
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name != "MainMenu_Racer")
        {
            //Start playing RPM tracking engine sound and audio
            SoundManagerWwise.instance.SwitchTheAudio(GameManager.GetCarIndex());

            //Start playing events, First engine starting sound after that city ambiance and wind audios then tires,
            //After that the RPM tracking engine sound starts playing.
            SoundManagerWwise.instance.PlayEvent(SoundManagerWwise.engine_start_drive);
            SoundManagerWwise.instance.PlayEvent(SoundManagerWwise.city_ambiance);
            SoundManagerWwise.instance.PlayEvent(SoundManagerWwise.windWithSpeed);
            SoundManagerWwise.instance.PlayEvent(SoundManagerWwise.tires);

            // The RPM tracked engine loop starts last, after the one-shot and ambient events.
            SoundManagerWwise.PlayEngineAudio();
        }
    }

    void Update()
    {
        //Main controller functions are here
        DoEngineAudio();
        DoBodyDragAudio();
    }

    /// <summary>
    /// Engine RPM and State controlling
    /// </summary>
    private void DoEngineAudio()
    {
        // Wheel rpm is speed times 100 with a rate limit, so a speed of 50 gives a target of 5000.
        m_wheelsRpm = Mathf.MoveTowards(m_wheelsRpm, vehicleEngine.Speed * 100, wheelsRpmChangeRateLimit * Time.deltaTime);

        // Set engine simulated revs according to wheel spin, engine properties and gear ratios
        float dummyWheelsRpm = m_wheelsRpm;
        float simulatedRpm;
        // Below 1 rpm the car counts as stationary and gear 0 is used, which drives the idle
        // branch of the pitch calculation.
        if (Mathf.Abs(m_wheelsRpm) < 1.0f)  // Vehicle stationary: simulate engine idle
        {
            //Engine sound is zero gear
            m_gear = 0;
            simulatedRpm = engine.idleRpm + Mathf.Abs(dummyWheelsRpm);
        }
        else if (dummyWheelsRpm >= 0)   // Vehicle moving forward: transmit wheels rpm to engine rpm through gear ratios
        {
            float engineGearUpRpm = engine.gearUpRpm - engine.idleRpm;
            if (dummyWheelsRpm < engineGearUpRpm)  // Below first gear range
            {
                m_gear = 1;
                simulatedRpm = dummyWheelsRpm + engine.idleRpm;
            }
            else  // Other gears
            {
                float engineGearRange = engine.gearUpRpm - engine.gearDownRpm;

                // Example with defaults (idle 600, down 2500, up 5000): first gear covers wheel
                // rpm 0 to 4400, then each 2500 wide band adds a gear, so 8000 gives
                // (3600/2500)+2, which is gear 3.
                m_gear = (int)((dummyWheelsRpm - engineGearUpRpm) / engineGearRange) + 2;
                if (m_gear > engine.gears)  // Limit gear, set final rpm to wheels rpm
                {
                    m_gear = engine.gears;
                    // Past the top gear the rpm keeps rising linearly above gearDownRpm; the clamp
                    // to maxRpm below limits it.
                    simulatedRpm = dummyWheelsRpm - engineGearUpRpm - (engine.gears - 2) * engineGearRange + engine.gearDownRpm;
                }
                else // Set engine simulated rpm
                {
                    // Within a gear the rpm saws from gearDownRpm up to gearUpRpm; with defaults
                    // 8000 gives 1100 + 2500, which is 3600.
                    simulatedRpm = Mathf.Repeat(dummyWheelsRpm - engineGearUpRpm, engineGearRange) + engine.gearDownRpm;
                }
            }
        }
        else    // Vehicle moving backward: use simple wheels to engine rpm transmission, keeping engine in first gear range
        {
            m_gear = -1;
            simulatedRpm = Mathf.Abs(dummyWheelsRpm) + engine.idleRpm;
        }

        // Clamp to reasonable simulated values
        simulatedRpm = Mathf.Clamp(simulatedRpm, 10, engine.maxRpm);

        // Shift sounds fire only when the gear changes; gears 0 and -1 and gears above 5 have no
        // shift events.
        if (m_gear != m_lastGear)
        {
            if (m_gear < m_lastGear)
            {
                switch (m_gear)
                {
                    case 1:
                        SoundManagerWwise.instance.PlayEvent(SoundManagerWwise.engine_two_to_one);
                        break;
                    case 2:
                        SoundManagerWwise.instance.PlayEvent(SoundManagerWwise.engine_three_to_two);
                        break;
                    case 3:
                        SoundManagerWwise.instance.PlayEvent(SoundManagerWwise.engine_four_to_three);
                        break;
                    case 4:
                        SoundManagerWwise.instance.PlayEvent(SoundManagerWwise.engine_five_to_four);
                        break;
                    case 5:
                        break;
                }
            }
            else
            {
                switch (m_gear)
                {
                    case 1:
                        break;
                    case 2:
                        SoundManagerWwise.instance.PlayEvent(SoundManagerWwise.engine_one_to_two);
                        break;
                    case 3:
                        SoundManagerWwise.instance.PlayEvent(SoundManagerWwise.engine_two_to_three);
                        break;
                    case 4:
                        SoundManagerWwise.instance.PlayEvent(SoundManagerWwise.engine_three_to_four);
                        break;
                    case 5:
                        SoundManagerWwise.instance.PlayEvent(SoundManagerWwise.engine_four_to_five);
                        break;
                }
            }

            // Upshifts and downshifts use different smoothing rates for the rpm Lerp below.
            m_engineRpmDamp = m_gear > m_lastGear ? engine.gearUpRpmRate : engine.gearDownRpmRate;
            m_lastGear = m_gear;
        }

        // Adapt to rpm change
        m_engineRpm = Mathf.Lerp(m_engineRpm, simulatedRpm, m_engineRpmDamp * Time.deltaTime);

        //Controls the engine RTPC changes, it is for playing engine sound still alive and changing its RPM's.
        ProcessContinuousAudioPitch();
    }

    /// <summary>
    /// Resets the wheels rpm to the current vehicle speed
    /// </summary>
    public void ResetTheRPMValues()
    {
        // Snaps the wheel rpm to the current speed, skipping the rate limit, so the gearbox does
        // not climb through every gear after a sudden speed change.
        m_wheelsRpm = vehicleEngine.Speed * 100;
    }

    /// <summary>
    /// Calls when vehicleEngine's onImpactEvent is working, it is playing impact sound
    /// </summary>
    private void DoImpactAudio()
    {
        SoundManagerWwise.instance.PlayEvent(SoundManagerWwise.impact);
    }

    /// <summary>
    /// Calls when vehicleEngine's onCrashEvent is working, it is played when the vehicle is collided.
    /// </summary>
    private void DoCrashAudio(bool condition)
    {
        if (condition)
            SoundManagerWwise.instance.PlayEvent(SoundManagerWwise.crash);
    }

    /// <summary>
    /// It is looking for the hard drag flag in VehicleEngine, if the engine control the vehicle hard, it starts playing scratch audio, 
    /// in accordance with randomness and time.
    /// </summary>
    private void DoBodyDragAudio()
    {
        // A scratch needs hard drag, a 2% chance per frame and at least 0.2 s since the last one;
        // fixedTime only advances in fixed steps.
        if (vehicleEngine.IsHardDrag && UnityEngine.Random.value < drags.scratchRandomThreshold && Time.fixedTime - m_lastScratchTime > drags.scratchMinInterval)
        {
            SoundManagerWwise.instance.PlayEvent(SoundManagerWwise.scratch);
            m_lastScratchTime = Time.fixedTime;
        }
    }

    private void StopAudio()
    {
        SoundManagerWwise.StopEngineAudio();
    }

    /// <summary>
    /// It is for the audio pitch state changes, it makes different tones in depend of the engine RPM and gear.
    /// </summary>
    private void ProcessContinuousAudioPitch()
    {
        float rpmVaraible;
        if (m_gear >= 2)
            rpmVaraible = ((m_engineRpm - engine.gearDownRpm) / (engine.gearUpRpm - engine.gearDownRpm)) * (100 - m_gear * 10) + 10 * m_gear;
        else
            rpmVaraible = (m_engineRpm / engine.gearUpRpm) * (100 - m_gear * 10) + 10 * m_gear;

        //Sending the RPM values to Wwise solution for engine audio processing.
        SoundManagerWwise.instance.ChangeRTPCValue(SoundManagerWwise.rpmRateVariable, rpmVaraible);

        //Playing wind audio in depend on speed.
        SoundManagerWwise.instance.ChangeRTPCValue(SoundManagerWwise.speedVariable, GameManager.Player.Speed / 2);
    }

    /////////////////////////////////////////////////////////////////
    //
    // Serializable parameter sets

    [Serializable]
    public class Engine
    {
        [Space(5)]
        public float idleRpm = 600f;
        [Space(5)]
        public float maxRpm = 6000f;
        [Space(5)]
        [Space(5)]
        public int gears = 5;
        public float gearDownRpm = 2500f;
        public float gearUpRpm = 5000f;
        [Space(5)]
        public float gearUpRpmRate = 5f;
        public float gearDownRpmRate = 6f;
    }

    [Serializable]
    public class Drags
    {
        public float scratchRandomThreshold = 0.02f;
        public float scratchMinInterval = 0.2f;
    }
    /// <summary>
    /// Gets simulated gear value for audio
    /// </summary>
    public int simulatedGear { get { return m_gear; } }
    /// <summary>
    /// Gets simulated engine rpm value for engine audio
    /// </summary>
    public float simulatedEngineRpm { get { return m_engineRpm; } }
}
