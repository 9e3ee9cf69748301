/*
 * Drives one traffic car forward along its lane, and handles lane changes, braking after hits and
 * its light signals. Awake caches the child colliders, wheels and light renderers. OnEnable resets
 * the per-use state, because DestroyTheTrafficCar hands the object to Recycle rather than
 * destroying it. Update moves the car along local z at activeSpeed, which comes from
 * calculatedSpeed; only ChangeSpeed sets calculatedSpeed. A lane change runs ChangeLane, then
 * CheckSidesOfTrafficCar, then the MoveToPosition coroutine, which tweens rigidBodyPosX, the x
 * that MoveAlongLane writes every frame. Coroutine handles are kept in fields so that a new run
 * can stop the old one, and so that a non-null move or lock handle blocks further lane changes.
 */
using UnityEngine;
using System.Collections;
using SimpleTween;
using System;

public class TrafficCar : MonoBehaviour
{
	/// <summary>
	/// Set in OnCollisionEnter to the TrafficCar on the parent of the collider that was hit.
	/// </summary>
	protected TrafficCar otherTrafficCar;

	public bool CrashOccured
	{
		get { return crashOccured; }
		set { crashOccured = value; }
	}

	/// <summary>
	/// Multiplies the lane-change duration worked out in CheckSidesOfTrafficCar; it is 1 unless
	/// something changes it.
	/// </summary>
	protected float overTimeMult = 1.0f;

	/// <summary>
	/// Lane x positions this car may use, copied in SetSuitablePositionsReturnRandomVal.
	/// positionIndex is the current lane in that array, and a higher index counts as "right". Both
	/// are cleared in Awake and OnEnable until that method is called again.
	/// </summary>
	private float[] suitablePositions;
	private int positionIndex;

	/// <summary>
	/// Looks the collider up again with GetComponent on every read.
	/// </summary>
	public Collider TrafficCarCollider {
		get {
			return trafficCarColliderObject.GetComponent<Collider>();			 
		}
	}

	/// <summary>
	/// Half of the z extent of the traffic collider's bounds, measured once in Awake.
	/// </summary>
	protected float halfSizeOfTheCar;

	public float HalfSizeOfTheCarZ {
		get {
			return halfSizeOfTheCar;
		}
		set {
			halfSizeOfTheCar = value;
		}
	}

	public float InitialActualSpeed {
		get {
			return initialActualSpeed;
		}
		set {
			initialActualSpeed = value;
		}
	}

	/// <summary>
	/// Unscaled speed. Go through ChangeSpeed so that calculatedSpeed stays in step; writing this
	/// field directly leaves the movement speed unchanged.
	/// </summary>
	public float actualSpeed;

	public GameObject destroyEffect;

	protected bool crashOccured = false;
	protected float initialActualSpeed;
	private float calculatedSpeed;

	private Wheel[] wheelObjs;

	private float activeSpeed;

	private float signalDuration = 0.5f;

	private Transform lights;
	private Renderer[] rearLights;
	private Renderer[] rightSignalLights;
	private Renderer[] leftSignalLights;

	private Material rearLightMatt;

	private GameObject logicColliderObject;
	protected GameObject trafficCarColliderObject;

	/// <summary>
	/// Needs children named "TrafficCollider", "LogicCollider" and "Lights". initialActualSpeed
	/// keeps the speed set in the inspector so that OnEnable can restore it on each reuse.
	/// </summary>
	void Awake () {
		trafficCarColliderObject = transform.Find("TrafficCollider").gameObject;
		logicColliderObject = transform.Find("LogicCollider").gameObject;

		halfSizeOfTheCar = trafficCarColliderObject.GetComponent<Collider> ().bounds.size.z / 2.0f;

		rigidBodyPosX = transform.localPosition.x;

		wheelObjs = GetComponentsInChildren<Wheel>();

		initialActualSpeed = actualSpeed;

		// calculatedSpeed is still 0 here. The real value comes from ChangeSpeed in OnEnable, and
		// Update copies it into activeSpeed.
		activeSpeed = calculatedSpeed;

		lights = transform.Find("Lights");

		positionIndex = 0;
		suitablePositions = null;

		InitializeLightList();
	}

	/// <summary>
	/// The Lights child needs "BrakeLights", "RightSignals" and "LeftSignals" children.
	/// </summary>
	void InitializeLightList() {
		rearLights = lights.Find("BrakeLights").GetComponentsInChildren<Renderer>();
		rightSignalLights = lights.Find("RightSignals").GetComponentsInChildren<Renderer>();
		leftSignalLights = lights.Find("LeftSignals").GetComponentsInChildren<Renderer>();
	}

	/// <summary>
	/// Unity stops a behaviour's coroutines when it is disabled. Without clearing the handles here,
	/// a stale move or lock handle would stay non-null, and ChangeLane would refuse every later
	/// lane change.
	/// </summary>
	protected virtual void OnEnable () {
		crashOccured = false;

		TurnOffBrakes();
		TurnOffRightSignal();
		TurnOffLeftSignal();

		trafficCarColliderObject.SetActive(true);
		logicColliderObject.SetActive(true);

		positionIndex = 0;
		suitablePositions = null;

		instanceIEnumSlowDown = null;
		instanceIEnumMovePosition = null;
		instanceIEnumChangeLaneLock = null;

		ChangeSpeed (initialActualSpeed);
	}

	/// <summary>
	/// Blinks both sides, 0.5 s on and 0.5 s off, with no end. It runs until StopCoroutine or until
	/// the object is disabled.
	/// </summary>
	public IEnumerator TurnFlashersOn() {
		yield return null;

		while (true) {
			TurnOnRightSignal();
			TurnOnLeftSignal();
			yield return new WaitForSeconds(signalDuration);
			
			TurnOffRightSignal();
			TurnOffLeftSignal();
			yield return new WaitForSeconds(signalDuration);
		}
	}

	/// <summary>
	/// Each light is switched through the "_Intensity" float of Renderer.material, which gives a
	/// per-renderer material instance. Null entries are skipped.
	/// </summary>
	private void TurnOnRightSignal () {
		foreach (Renderer rightSignalLight in rightSignalLights) {
			if (rightSignalLight != null)
				rightSignalLight.material.SetFloat("_Intensity", 1.0f);
		}
	}

	private void TurnOffRightSignal () {
		foreach (Renderer rightSignalLight in rightSignalLights) {
			if (rightSignalLight != null)
				rightSignalLight.material.SetFloat("_Intensity", 0.0f);
		}
	}

	private void TurnOnLeftSignal () {
		foreach (Renderer leftSignalLight in leftSignalLights) {
			if (leftSignalLight != null)
				leftSignalLight.material.SetFloat("_Intensity", 1.0f);
		}
	}

	private void TurnOffLeftSignal () {
		foreach (Renderer leftSignalLight in leftSignalLights) {
			if (leftSignalLight != null)
				leftSignalLight.material.SetFloat("_Intensity", 0.0f);
		}
	}

	/// <summary>
	/// Four on/off cycles of 0.5 s + 0.5 s make 4 s of blinking; SignalToLeft does five cycles, so
	/// 5 s.
	/// </summary>
	public IEnumerator SignalToRight() {
		yield return null;

		for (int i = 0; i < 4; i++) {
			TurnOnRightSignal();
			yield return new WaitForSeconds(signalDuration);

			TurnOffRightSignal();
			yield return new WaitForSeconds(signalDuration);
		}			
	}
	
	public IEnumerator SignalToLeft() {
		yield return null;
		
		for (int i = 0; i < 5; i++) {
			TurnOnLeftSignal();
			yield return new WaitForSeconds(signalDuration);
			
			TurnOffLeftSignal();
			yield return new WaitForSeconds(signalDuration);
		}
	}

	public void TurnOnBrakes () {
		foreach(Renderer rearLight in rearLights) {
			if(rearLight != null)
				rearLight.material.SetFloat("_Intensity", 1.0f);
		}
	}
	
	public void TurnOffBrakes () {
		foreach(Renderer rearLight in rearLights) {
			if(rearLight != null)
				rearLight.material.SetFloat("_Intensity", 0.0f);
		}
	}
	
	/// <summary>
	/// MoveAlongLane runs before activeSpeed is worked out again, so the move uses last frame's
	/// value. For example, with calculatedSpeed 20 and SpeedMultiplier 0.5, activeSpeed is 20 × 0.5
	/// × 0.75 = 7.5. Wheels turn activeSpeed × deltaTime × 16 degrees per frame.
	/// </summary>
	void Update () {
		MoveAlongLane();

		if (GameManager.Player.SpeedMultiplier < 1)
			activeSpeed = calculatedSpeed * GameManager.Player.SpeedMultiplier * 0.75f;
		else 
			activeSpeed = calculatedSpeed;

		foreach (Wheel wheel in wheelObjs)
			wheel.transform.Rotate (activeSpeed * Time.deltaTime * 16.0f, 0, 0);
	}

	private float rigidBodyPosX;

	/// <summary>
	/// y is forced to 0 and x to rigidBodyPosX. z moves in the parent's space, so a negative speed
	/// carries the car backwards whichever way the car faces.
	/// </summary>
	private void MoveAlongLane () {
		if (GameManager.CurrentState == GameManager.GameState.Playing)
			transform.localPosition = new Vector3 (rigidBodyPosX, 0, transform.localPosition.z + activeSpeed * Time.deltaTime);
		else
			transform.localPosition = new Vector3 (rigidBodyPosX, 0, transform.localPosition.z + activeSpeed * Time.deltaTime);

	}

	/// <summary>
	/// The other car must sit on the parent of its collider. A car whose centre is outside the
	/// creation range on either side is recycled. Otherwise the car behind takes a speed near the
	/// other's and brakes to 0. If the front car runs at 30, this rear car is set to 29 and then
	/// slows down.
	/// </summary>
	protected virtual void OnCollisionEnter (Collision collision) {
		if (collision.collider.tag.Contains("TrafficCarCollider")) {
			Collider thisCollider = trafficCarColliderObject.GetComponent<Collider>();

			otherTrafficCar = collision.collider.transform.parent.GetComponent<TrafficCar>();

			if (thisCollider.bounds.center.z > GameManager.instance.RangeForCreation ||
			    thisCollider.bounds.center.z < GameManager.instance.RangeForCreationBack) {
				DestroyTheTrafficCar();
			} else {
				if (collision.collider.bounds.center.z > thisCollider.bounds.center.z) {
					ChangeSpeed(otherTrafficCar.actualSpeed - 1.0f);
					SlowDownTheTrafficCar (0);
				} else {
					otherTrafficCar.ChangeSpeed(otherTrafficCar.actualSpeed + 1.0f);
					otherTrafficCar.SlowDownTheTrafficCar(0);
				}
			}
		} else if (collision.collider.tag.Contains("ChangeLane")) {
			collision.collider.GetComponent<PowerupCollectable>().OnCollected();
			// Random.Range(0, 3) on ints gives 0, 1 or 2, so the direction is -1, 0 or 1.
			ChangeLane (UnityEngine.Random.Range(0, 3) - 1);
		}
	}
	
	/// <summary>
	/// indexEnd is exclusive. With indexStart 1 and indexEnd 4, it copies positionList[1..3] and
	/// picks an index from 0 to 2. It returns the lane centre, while rigidBodyPosX also gets up to
	/// ±0.7 of jitter outside PoliceChase.
	/// </summary>
	public float SetSuitablePositionsReturnRandomVal (float[] positionList, int indexStart, int indexEnd) {
		int NumberOfSuitablePoints = indexEnd - indexStart;	

		suitablePositions = new float[NumberOfSuitablePoints];

		System.Array.Copy (positionList, indexStart, suitablePositions, 0, NumberOfSuitablePoints);

		positionIndex = UnityEngine.Random.Range(0, NumberOfSuitablePoints);

		rigidBodyPosX = suitablePositions[positionIndex];

		if (GameManager.gameMode != GameManager.GameMode.PoliceChase)
			rigidBodyPosX += UnityEngine.Random.Range(-0.7f, 0.7f);

		return suitablePositions[positionIndex];
	}
	
	public virtual void DestroyTheTrafficCar () {
		gameObject.Recycle();
	}

	/// <summary>
	/// The previous slow-down is stopped so that two speed lerps don't fight. The hazard flashers
	/// are restarted as well. Nothing starts while the component is inactive.
	/// </summary>
	public virtual void SlowDownTheTrafficCar ( float endValue ) {

		if (isActiveAndEnabled) {

			if (instanceIEnumSlowDown != null)
				
				StopCoroutine( instanceIEnumSlowDown );
			
			instanceIEnumSlowDown = SlowDownTrafficCar ( endValue );
			
			if (isActiveAndEnabled) {
				StartCoroutine(instanceIEnumSlowDown);
				if (instanceIEnumFlashers != null)
					StopCoroutine(instanceIEnumFlashers);
				instanceIEnumFlashers = TurnFlashersOn();
				StartCoroutine(instanceIEnumFlashers);
			}
		}
	}

	protected System.Collections.IEnumerator instanceIEnumSlowDown;
	protected System.Collections.IEnumerator instanceIEnumMovePosition;

	protected System.Collections.IEnumerator instanceIEnumChangeLaneSignals;
	protected System.Collections.IEnumerator instanceIEnumChangeLaneLock;
	private System.Collections.IEnumerator instanceIEnumFlashers;

	/// <summary>
	/// A SideChecker is spawned at the car and recycled on every path. The change is allowed only
	/// when no move is running and the 2 s lock has expired. The lock starts even if no lane change
	/// follows. Returns true when a move was set up.
	/// </summary>
	public bool ChangeLane (int rightOrLeft) {
		SideChecker sideChecker = GameManager.instance.SideChecker.Spawn().GetComponent<SideChecker>();

		sideChecker.transform.position = transform.position;

		if ( (instanceIEnumMovePosition == null) && (instanceIEnumChangeLaneLock == null) ) {
			instanceIEnumChangeLaneLock = ChangeLaneLock();
			if (isActiveAndEnabled) {
				StartCoroutine(instanceIEnumChangeLaneLock);
			}
			return CheckSidesOfTrafficCar (sideChecker, rightOrLeft);
		}
		else {
			sideChecker.Recycle();
			return false;
		}
	}

	private IEnumerator ChangeLaneLock () {
		yield return new WaitForSeconds(2);
		instanceIEnumChangeLaneLock = null;
	}

	/// <summary>
	/// Shared between CheckSidesOfTrafficCar, which sets them, and MoveToPosition, which reads them
	/// while it runs. SlowDownTrafficCar declares locals with the same names and does not touch
	/// these.
	/// </summary>
	private float startTime;
	private float startValue;
	private float endValue;

	private float overTime;

	private bool CheckSidesOfTrafficCar (SideChecker sideChecker, int rightOrLeft) {
		startTime	= Time.time;

		startValue 	= rigidBodyPosX;

		// At speed 75 the change takes 4 − 1 = 3 s. At 150 or above it takes 2 s, and at 0 it
		// takes 4 s.
		overTime	= (actualSpeed > 150) ? 2f : 4.0f - actualSpeed/75.0f;
	
		overTime *= overTimeMult;

		// An int range from 1 to 99; the 14 values below 15 leave the car in its lane.
		int randomPercent = UnityEngine.Random.Range(1, 100);

		if (randomPercent < 15) {
			
		}
		else if (rightOrLeft == 0) {
			if (!sideChecker.AnyCarOnRight() && positionIndex != suitablePositions.Length - 1) {
				positionIndex++;
				endValue = suitablePositions[positionIndex];

				if (instanceIEnumChangeLaneSignals != null)
					StopCoroutine(instanceIEnumChangeLaneSignals);
				instanceIEnumChangeLaneSignals = SignalToRight();
				if (isActiveAndEnabled) {
					StartCoroutine(instanceIEnumChangeLaneSignals);
				}
				instanceIEnumMovePosition = MoveToPosition(endValue);
			}
			else if (!sideChecker.AnyCarOnLeft() && positionIndex != 0) {
				positionIndex--;
				endValue = suitablePositions[positionIndex];

				if (instanceIEnumChangeLaneSignals != null)
					StopCoroutine(instanceIEnumChangeLaneSignals);
				instanceIEnumChangeLaneSignals = SignalToLeft();
				if (isActiveAndEnabled) {
					StartCoroutine(instanceIEnumChangeLaneSignals);
				}
				instanceIEnumMovePosition = MoveToPosition(endValue);
			}
		}
		else if (rightOrLeft > 0) {
			if (!sideChecker.AnyCarOnRight() && positionIndex != suitablePositions.Length - 1) {
				positionIndex++;
				endValue = suitablePositions[positionIndex];

				if (instanceIEnumChangeLaneSignals != null)
					StopCoroutine(instanceIEnumChangeLaneSignals);
				instanceIEnumChangeLaneSignals = SignalToRight();
				if (isActiveAndEnabled) {
					StartCoroutine(instanceIEnumChangeLaneSignals);
				}
				instanceIEnumMovePosition = MoveToPosition(endValue);
			}
		}
		else {
			if (!sideChecker.AnyCarOnLeft() && positionIndex != 0) {
				positionIndex--;
				endValue = suitablePositions[positionIndex];

				if (instanceIEnumChangeLaneSignals != null)
					StopCoroutine(instanceIEnumChangeLaneSignals);
				instanceIEnumChangeLaneSignals = SignalToLeft();
				if (isActiveAndEnabled) {
					StartCoroutine(instanceIEnumChangeLaneSignals);
				}
				instanceIEnumMovePosition = MoveToPosition(endValue);
			}
		}

		// The checker is recycled here, which is why ChangeLane doesn't recycle it on this path.
		sideChecker.Recycle();

		if (instanceIEnumMovePosition != null) {
			if (isActiveAndEnabled) {
				StartCoroutine (instanceIEnumMovePosition);
			}
			return true;
		}

		return false;
	}
	
	/// <summary>
	/// Target for the RotateTowards calls in MoveToPosition. SetBlendedEulerAngles only sets this
	/// target and does not rotate anything.
	/// </summary>
	private Quaternion _targetRotation = Quaternion.identity;

	void SetBlendedEulerAngles(Vector3 angles)
	{
		_targetRotation = Quaternion.Euler(angles);
	}

	/// <summary>
	/// Works in quarters of overTime T. For T = 3: from 0 to 0.75 s it steers toward a tilt of
	/// about 1° while x lerps; to 2.25 s only x moves; to 3 s it counter-steers while x reaches
	/// endValue; to 3.75 s it settles. Then it snaps back to initialRot. The jitter changes only
	/// this parameter, not the endValue field.
	/// </summary>
	private IEnumerator MoveToPosition (float endValue) {
			
		if (GameManager.gameMode != GameManager.GameMode.PoliceChase) {
			endValue += UnityEngine.Random.Range(-0.7f, 0.7f);
		}
		Quaternion initialRot = transform.rotation;
		// A reversed car has been turned 180° by ReverseDirection, so its yaw targets sit around
		// 180.
		if (endValue > startValue) {
			if (actualSpeed < 0) { // reverse
				SetBlendedEulerAngles(new Vector3(-1, 179f, 0.5f));
			}
			else SetBlendedEulerAngles(new Vector3(-1, 1f, 0.5f));
		}
		else {
			if (actualSpeed < 0) { // reverse
				SetBlendedEulerAngles(new Vector3(-1, 181, 0.5f));
			}
			else SetBlendedEulerAngles(new Vector3(-1, -1f, -0.5f));
		}
		while (Time.time < startTime + overTime/4.0f) {
			// The step allowed in each frame grows with elapsed time. By the end of the first
			// quarter it reaches 1° per frame.
			transform.rotation 	= Quaternion.RotateTowards(transform.rotation, _targetRotation, (Time.time - startTime)*4.0f/overTime);
			rigidBodyPosX 		= Mathf.Lerp(startValue, endValue, (Time.time - startTime)/overTime);
			yield return null;
		}						
		while (Time.time < startTime + overTime*3.0f/4.0f) {
			rigidBodyPosX = Mathf.Lerp(startValue, endValue, (Time.time - startTime)/overTime);
			yield return null;
		}
		if (endValue > startValue) {
			if (actualSpeed < 0) // Reverse
				SetBlendedEulerAngles(new Vector3(-1, 180.5f, 0.5f));
			else SetBlendedEulerAngles(new Vector3(0, -0.5f, 0));
		}
		else {
			if (actualSpeed < 0) // Reverse
				SetBlendedEulerAngles(new Vector3(-1, 179.5f, 0.5f));
			else SetBlendedEulerAngles(new Vector3(0, 0.5f, 0));
		}
		while (Time.time < startTime + overTime) {
			transform.rotation 	= Quaternion.RotateTowards(transform.rotation, _targetRotation, (Time.time-startTime-overTime*3.0f/4.0f)*4.0f/overTime);
			rigidBodyPosX 		= Mathf.Lerp(startValue, endValue, (Time.time - startTime)/overTime);
			yield return null;
		}
		// Only reversed cars get a new target here; forward cars keep easing toward the
		// counter-steer angle until the snap.
		if (actualSpeed < 0)
			SetBlendedEulerAngles(new Vector3(0, 180, 0));
		while (Time.time < startTime + overTime*5.0f/4.0f) {
			transform.rotation = Quaternion.RotateTowards(transform.rotation, _targetRotation, (Time.time-startTime-overTime)*4.0f/overTime);
			yield return null;
		}
		transform.rotation = initialRot;
		yield return null;
		// Cleared one frame after the final rotation, which lets ChangeLane run again once the
		// lock has also expired.
		instanceIEnumMovePosition = null;
	}

	/// <summary>
	/// A speed of 50 becomes -40. The 180° turn is visual only; the negative speed is what moves
	/// the car back.
	/// </summary>
	public void ReverseDirection () {

		ChangeSpeed (-0.8f * actualSpeed);
		transform.Rotate(180 * Vector3.up);
	}

	/// <summary>
	/// Marks the car as crashed. The duration comes from the player's braking duration; if it is 0,
	/// both loops are skipped and the speed jumps straight to endValue.
	/// </summary>
	protected virtual System.Collections.IEnumerator SlowDownTrafficCar ( float endValue) {

		crashOccured = true;
		
		float startTime 	= Time.time;
		float startValue 	= actualSpeed;
		
		float overTime		= GameManager.Player.VehicleEngine.GetBrakingDuration();
		
		TurnOnBrakes();

		// Outside OneWay and TwoWay, a car below 80 stops colliding as soon as it brakes.
		if (GameManager.gameMode != GameManager.GameMode.OneWay &&
		    GameManager.gameMode != GameManager.GameMode.TwoWay &&
		    startValue < 80) {
			trafficCarColliderObject.SetActive(false);
		}

		// The first three quarters of the time cover three quarters of the speed drop; from 100 to
		// 0 the speed reaches 25 at that point.
		while (Time.time < startTime + overTime*3f/4f) {

			ChangeSpeed( Mathf.Lerp( startValue, 
			                         (endValue - startValue)*3f/4f + startValue,
			                         (Time.time-startTime)/(overTime*3f/4f)));

			yield return null;
		}

		
		// Outside OneWay and TwoWay, FlashObject recycles the car after 0.8 s, which can happen
		// before braking ends.
		if (GameManager.gameMode != GameManager.GameMode.OneWay &&
		    GameManager.gameMode != GameManager.GameMode.TwoWay) {
			FlashTheObject();
		}

		// From 100 to 0, this phase goes from 25 to 0.1, and the line after the loop sets 0
		// exactly.
		while (Time.time < startTime + overTime) {

			ChangeSpeed (Mathf.Lerp ((endValue - startValue) * 3f/4f + startValue,
			                         endValue + 0.1f,
			                         (Time.time - startTime - overTime*3f/4f) / (overTime/4f)) );

			yield return null;
		}

		ChangeSpeed (endValue);
	}

	public void FlashTheObject () {
		if (isActiveAndEnabled)
			StartCoroutine(FlashObject());
	}

	/// <summary>
	/// With a speedDecreaserRatio of 0.5, a speed of 40 gives a calculatedSpeed of 20.
	/// </summary>
	public virtual void ChangeSpeed (float actualSpeed) {

		this.actualSpeed = actualSpeed;
		calculatedSpeed = actualSpeed * GameManager.instance.speedDecreaserRatio;

	}
	
	/// <summary>
	/// Both colliders are turned off first so that the car can't be hit again. It then hides all
	/// renderers and the child Projector twice, 0.2 s each, 0.8 s in all, and recycles the car.
	/// </summary>
	public virtual IEnumerator FlashObject () {
		Renderer[] carRenderers = transform.GetComponentsInChildren<Renderer>();
		Projector projector		= transform.GetComponentInChildren<Projector>();

		trafficCarColliderObject.SetActive(false);

		logicColliderObject.SetActive(false);

		for (int i = 0; i < 2; i++) {
			foreach (Renderer renderer in carRenderers)
				renderer.enabled = false;
			projector.gameObject.SetActive(false);
			yield return new WaitForSeconds (0.2f);
			foreach (Renderer renderer in carRenderers)
				renderer.enabled = true;
			projector.gameObject.SetActive(true);
			yield return new WaitForSeconds (0.2f);
		}

		DestroyTheTrafficCar();
	}

	/// <summary>
	/// Spawns the effect three half-lengths behind the car along world z, under the map root, then
	/// recycles the car after 0.1 s.
	/// </summary>
	public IEnumerator DestroyWithEffect () {
		GameObject particleObject = Instantiate (destroyEffect, 
		                                         transform.position - new Vector3 (0, 0, halfSizeOfTheCar*3.0f) , 
		                                         transform.rotation) as GameObject;

		particleObject.transform.parent = GameManager.LevelManager.MapRoot;
		yield return new WaitForSeconds(0.1f);

		DestroyTheTrafficCar();

	}
}
