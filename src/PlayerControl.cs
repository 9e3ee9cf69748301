using System;
using System.Collections.Generic;
using UnityEngine;

public class PlayerControl : MonoBehaviour {
	[Tooltip ("The default prefab to use for the vehicle model")]
	private float steer;						//used to steer the vehicle - it is effectively the rotation angle around the Y axis
	private float increasingTiltVal;
    private float speedingTiltVal;
    private float decreasingTiltVal;
    private bool crashed;						//is the vehicle dead?
    private bool nitroBonusActive;              //is nitro being used?

    private float rotAngle;						//rotation angle of the vehicle model based on the current tilt
	private int autoSteer;						//if > 0, vehicle will automatically turn to the right, if < 0, vehicle will automatically turn to the left
	private bool autoBrake;						//set to true if braking required - this will skip user input
	private bool slowDown;						//if this is true, the vehicle will gently come to a stop by itself		
	private bool autoSpeed;
    private bool lightsOnOff;                  //lights on or off?

	[Tooltip ("The starting speed of the vehicle - in m/s")]
	private float speed = 80f;					//the speed

	[Tooltip ("The steering speed of the vehicle")]
	public float steerSpeed = 8;				//the steering speed

	[Tooltip ("The amount the vehicle tilts when turning - in degrees")]
	public float tiltAngle = 30;				//the tilt magnitude

	[Tooltip ("The speed at which the vehicle turns")]
	public float tiltSpeed = 10;				//the tilt speed

    [Tooltip ("The speed at which the vehicle speeding Lerps")]
    public float speedingTiltSpeed = 10;				//the tilt speed


    private VehicleEngine vehicleEngine;
	private GameObject vehicleModel;

    public float yatisMiktari = 1000;
    public float donusmiktari = 10;
    public float sahlanisMiktari = 50;
    public float nitroMiktari = 12;

    public float icKameraDonusCarpani = 0.75f;
    public float icKameraYatisCarpani = 0.25f;
    public float icKameraHizCarpani = 0.02f;
    public float icKameraYükselisCarpani = 0.006f;
    public float icKameraNitroCarpani = 0.01f;
    public float icKameraSagaKaymaCarpani = 0.01f;


    public Vector3 defaultSteering;
    public float steeringSpeed = 0.25f;


    private CrossPlatformManager crossPlatformManager;

	private VehicleCameraControllerClass vehicleCameraController;
	private VehicleLightManager vehicleLightManager;

	private List<Material> brakeLightMaterials;
	private Transform steeringWheel;

	private float speedMultiplier = 1;			//speed multiplier
	private float outsideCameraEffectMult = 1;

    public float SpeedWithoutEffects
    {
        get { return crashed ? 0 : speed; }
        set { speed = value; }
    }

    void Awake() {
		int lastPlayedCar = SaveManager.GetLastPlayedCar();
		// An index at or beyond the vehicle list size falls back to vehicle 0. Paths look like
		// "VehiclePrefabs/Vehicle07".
		if (lastPlayedCar < GameManager.instance.vehicleListSize) {
			SetVehicleModel("VehiclePrefabs/" + string.Format("Vehicle{0:D2}", lastPlayedCar));
		} else {
			SetVehicleModel("VehiclePrefabs/" + string.Format("Vehicle{0:D2}", 0));
		}

		vehicleEngine = vehicleModel.GetComponent<VehicleEngine>();

        autoSpeed = SaveManager.GetAutoSpeedOption();

        crossPlatformManager = GameObject.Find("CrossPlatform").GetComponent<CrossPlatformManager>();

        // Brake lights are any materials whose name contains "BrakeLights" on the direct children
        // of Body. The materials property returns per-renderer instances, so intensity changes
        // affect only this bike.
        Transform body = vehicleModel.transform.Find("Visuals/Moto/Main/Body");
		brakeLightMaterials = new List<Material>();
		for (int i = 0; i < body.childCount; ++i) {
			foreach (Material mat in body.GetChild(i).GetComponent<Renderer>().materials) {
				if (mat.name.Contains("BrakeLights"))
				{
					brakeLightMaterials.Add(mat);
				}
			}
		}

        // Clearing the delegate first drops every earlier subscriber, including ones from a
        // previous instance, so nitro is only handled here.
        GameManager.instance.OnPowerUpClicked = null;

        GameManager.instance.OnPowerUpClicked += ActivateNitroAction;

        Reset();
	}

    void Start()
    {
    }


	public void Reset() {													//used at start of new track
		steer = 0;
        increasingTiltVal = 0;
        autoBrake = false;
		slowDown = false;
		autoSteer = 0;
		// rotAngle starts at 1, so throttle is unscaled until the first Update runs.
		rotAngle = 1;
        speedMultiplier = 1;
        crashed = false;
	}

    void Update () {
        // The chained assignment gives decreasingTiltWithSpeed a value that is overwritten two
        // lines below; only tiltForSteering keeps this product.
        tiltForSteering = decreasingTiltWithSpeed = steerValue * tiltAngle * donusmiktari;
        // Speed is capped at 100, so lean grows with speed only up to 100. Example: steer 1,
        // tiltAngle 30, yatisMiktari 1000, speed 80 gives 2.4.
        increasingTiltWithSpeed = Mathf.Min(speed, 100) * steerValue * tiltAngle / (   yatisMiktari   );
        // Yaw tilt falls with the fifth root of the capped speed. At speed 100 the divisor is
        // about 2.51; at speed 1 it is 1.
        decreasingTiltWithSpeed = tiltForSteering / Mathf.Pow(Mathf.Min(speed, 100), 0.2f);

        // Nitro overrides the throttle-based pitch, and a throttle within ±0.1 gives zero pitch,
        // so small random input noise does not rock the model.
        if (nitroBonusActive)       speedingTilt = nitroMiktari;
        else if (speedValue <= 0.1 && speedValue >= -0.1)
            speedingTilt = 0;
        else speedingTilt = speedValue * tiltAngle / (sahlanisMiktari);


      
        increasingTiltVal = Mathf.Lerp (increasingTiltVal, increasingTiltWithSpeed, tiltSpeed * Time.deltaTime);
        decreasingTiltVal = Mathf.Lerp(decreasingTiltVal, decreasingTiltWithSpeed, tiltSpeed*Time.deltaTime);
        speedingTiltVal = Mathf.Lerp(speedingTiltVal, speedingTilt, speedingTiltSpeed * Time.deltaTime);


        // rotAngle is cos² of twice the smoothed tilt, taken as degrees. With tiltAngle 30 and a
        // tilt value of 15, the angle is 1°, so rotAngle is about 0.9997. FixedUpdate scales
        // forward input by this value.
        rotAngle = Mathf.Pow(Mathf.Cos(increasingTiltVal * 2 / tiltAngle*Mathf.PI/180),2);                 //work out the rotAngle of the vehicle based on the tilt magnitude

        // Only the inside cameras are shifted and rotated. The outer camera instead gets the model
        // tilt scaled by 1.75.
        if (vehicleCameraController.cameraType != VehicleCameraControllerClass.CameraType.OuterCamera_1)
        {                                                     //rotate the cameras side to side based on the tilt
            outsideCameraEffectMult = 1;

            rotationTemp = vehicleCameraController.InGameCamerasTransform.localPosition;
            rotationTemp.x = speedingTiltVal * (icKameraSagaKaymaCarpani);
            rotationTemp.y = speedingTiltVal * (icKameraYükselisCarpani);
            rotationTemp.z = speedingTiltVal * (icKameraHizCarpani);
            vehicleCameraController.InGameCamerasTransform.localPosition = rotationTemp;

            rotationTemp = vehicleCameraController.InGameCamerasTransform.localEulerAngles;
            rotationTemp.x = speedingTiltVal * (icKameraNitroCarpani);
            rotationTemp.y = (-decreasingTiltVal) * (icKameraDonusCarpani);
            rotationTemp.z = (increasingTiltVal) * (icKameraYatisCarpani);
            vehicleCameraController.InGameCamerasTransform.localEulerAngles = rotationTemp;
        }
        else
        {
            outsideCameraEffectMult = 1.75f;
        }

        // The first child is assumed to hold the visual model; all three tilts are applied to it
        // every frame.
        rotationTemp = transform.GetChild(0).localEulerAngles;
        rotationTemp.x = -speedingTiltVal * outsideCameraEffectMult;
        rotationTemp.y = decreasingTiltVal * outsideCameraEffectMult;
        rotationTemp.z = -increasingTiltVal * outsideCameraEffectMult;
        transform.GetChild(0).localEulerAngles = rotationTemp;
        
        if(steeringWheel != null)
        {
            // SmoothDampAngle keeps its state in yVelocity between frames, and it works on angles
            // so the 0/360 wrap of localEulerAngles is handled.
            float steeringY = Mathf.SmoothDampAngle(steeringWheel.localEulerAngles.y, (tiltForSteering / 2) * outsideCameraEffectMult, ref yVelocity, steeringSpeed);

            steeringWheel.localEulerAngles = new Vector3(defaultSteering.x, steeringY, defaultSteering.z);
        }
    }


    /// <summary>
    /// id 2 turns nitro on, id 3 turns it off, and any other id leaves it unchanged. The float
    /// argument is ignored.
    /// </summary>
    void ActivateNitroAction(int id, float empty)
    {
        if (id == 2)
        {
            nitroBonusActive = true;
        }
        else if (id == 3)
        {
            nitroBonusActive = false;
        }

    }

    void TurnOffBrakeLights() {
        // lightsOnOff makes both brake-light methods no-ops when the lights are already in the
        // wanted state, so materials are only written on a change.
        if (!lightsOnOff || brakeLightMaterials == null || brakeLightMaterials.Count < 1)
		{
			return;
		}
		foreach (Material mat in brakeLightMaterials)
		{
			mat.SetFloat("_Intensity", 0f);
		}
		lightsOnOff = false;
    }

	void TurnOnBrakeLights() {
        if (lightsOnOff || brakeLightMaterials == null || brakeLightMaterials.Count < 1)
		{
			return;
		}
		foreach (Material mat in brakeLightMaterials)
		{
			mat.SetFloat("_Intensity", 1f);
		}
		lightsOnOff = true;
	}
	
	void FixedUpdate() {
        // Input jitter shrinks with the camera multiplier squared: 0.15 when it is 1 (inside
        // camera), 0.15 / 3.0625 ≈ 0.049 with the outer camera at 1.75.
        shakeValue = 0.15f / (Mathf.Pow(outsideCameraEffectMult, 2));
        steerValue = GetSteerInput();
        steerValue = UnityEngine.Random.Range (steerValue-shakeValue, steerValue+shakeValue);

        speedValue = GetSpeedInput ();
		if (speedValue > 0) {
			// Only forward throttle is scaled by rotAngle, so leaning reduces acceleration but
			// never weakens braking.
			speedValue *= rotAngle;								//adjust for the rotation angle relative to the tiltAngle
		}
		// The branch order sets priority: autoBrake first, then slowDown, then autoSpeed, then
		// idle coasting. Only the first matching branch applies.
		if (autoBrake) {										//for braking programatically
			speedValue = -1;									//apply brakes
		} else if (slowDown) {									//for slowing down programtically
			// With autoSpeed on, zero input would count as full gas, so here it is handled like
			// releasing the throttle.
			if (speedValue == 0 || autoSpeed) {					//with no gas applied
				speedValue = -0.2f;							//do a fast coast to slow down
			} else {
				speedValue = -0.1f;							//if there is gas applied, use medium coast
			}
		} else if (autoSpeed && speedValue == 0) {				//if autoSpeed is on and no speed input
			speedValue = 1;										//set to max speed
		} else if (speedValue == 0) {							//no input
			speedValue = -0.06f;								//slow coast to a stop
			// Below speed 90 idle coasting is a third as strong, -0.02 instead of -0.06.
			if (speed < 90) {
				speedValue /= 3;
			}
		}

		// Only input below -0.1 counts as braking for the lights. Idle coasting (-0.06 or -0.02)
		// and medium coast (-0.1) leave the lights off, while fast coast (-0.2) turns them on.
		if (speedValue < -0.1f) {
			if (speed < 90f) {
				// This halving comes after the brake-light check has already been reached, so it
				// only weakens deceleration; the lights still turn on.
				speedValue /= 2;
			}
			TurnOnBrakeLights();
		} else {
			TurnOffBrakeLights();
		}

		// Jitter is added after the brake-light decision, so the noise cannot flicker the lights.
		speedValue = UnityEngine.Random.Range (speedValue-shakeValue, speedValue+shakeValue);

		vehicleEngine.ChangeGear (speedValue*speedMultiplier);

		//if autoSteer is turned on
		if (autoSteer != 0) {
			// Automatic steering replaces the player's input and its jitter entirely. For example,
			// autoSteer 5 gives 0.5.
			steerValue = autoSteer / 10.0f;
		}

        // Steering speed follows the speed multiplier only halfway. Multiplier 2 gives 1.5 ×
        // steerSpeed.
        steerSpd = steerSpeed * Mathf.Lerp(speedMultiplier, 1, 0.5f);
        steer = Mathf.Lerp(steer, steerSpd * steerValue, tiltSpeed * Time.deltaTime); 					//work out the new steer value
	}

	public void SetVehicleModel(string prefabPath) {							//custom function to change the vehicle model

		if (vehicleModel != null) {									//is there one there already?
			Destroy (vehicleModel);									//destroy it
		}

		// The prefab must exist under Resources; if the load fails, Instantiate gets null.
		vehicleModel = Instantiate(Resources.Load(prefabPath) as GameObject);			//load the prefab from the Resources folder
		vehicleModel.transform.parent = transform;							//add it to the right part of the scene

		vehicleCameraController = vehicleModel.GetComponentInChildren<VehicleCameraControllerClass>();
		vehicleLightManager = vehicleModel.GetComponent<VehicleLightManager>();

        // A BikeAnimation component must exist in the model's children. Its current rotation
        // becomes the rest pose, whose x and z are kept while steering.
        steeringWheel = vehicleModel.GetComponentInChildren<BikeAnimation>().steeringWheel;
        defaultSteering = steeringWheel.localEulerAngles;
    }

	private float GetSteerInput() {
        return crossPlatformManager.GetAxis("Horizontal");
    }

	private float GetSpeedInput() {	//gets speed(acceleration & deceleration)
        return Mathf.Clamp(crossPlatformManager.GetAxis("Vertical"), -1, 1);
    }


	public bool AutoBrake {
		get {
			return autoBrake;
		}
		set {
			autoBrake = value;
		}
	}

	public bool AutoSpeed {
		get {
			return autoSpeed;
		}
		set {
			autoSpeed = value;
		}
	}

	public float Steer {				//gets steer (turn)
		get {
			return steer;
		}
	}

	public float Speed {				//get speed(speed, crash)
		get {
            return crashed ? 0 : speed*speedMultiplier;
		}
	}

	public float SpeedMultiplier {
		get {
			return speedMultiplier;
		}
		set {
			speedMultiplier = value;
		}
	}

	public VehicleEngine VehicleEngine {
		get {
			return vehicleEngine;
		}
		set {
			vehicleEngine = value;
		}
	}

	public int AutoSteer {
		get {
			return autoSteer;
		}
		set {
			autoSteer = value;
		}
	}

	public bool SlowDown {
		get {
			return slowDown;
		}
		set {
			slowDown = value;
		}
	}

	public GameObject VehicleModel {
		get {
			return vehicleModel;
		}
		set {
			vehicleModel = value;
		}
	}

	public VehicleCameraControllerClass VehicleCameraController {
		get {
			return vehicleCameraController;
		}
		set {
			vehicleCameraController = value;
		}
	}

	public VehicleLightManager VehicleLightManager {
		get {
			return vehicleLightManager;
		}
		set {
			vehicleLightManager = value;
		}
	}
    float speedValue;
    float steerValue;
    float steerSpd;
    float speedingTilt;
    float increasingTiltWithSpeed;
    float decreasingTiltWithSpeed;
    float tiltForSteering;
    Vector3 rotationTemp;
    float yVelocity;
    float shakeValue;
}
