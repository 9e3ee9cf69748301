/*
 * Handles the player vehicle's trigger contacts with traffic and rabbit cars, and decides whether
 * a hit ends the run, allows a continue, or only slows and steers. OnTriggerEnter compares the two
 * colliders' z extents to tell a hit from behind, from in front or from the side. Side contacts
 * briefly lock lateral movement through the level manager. FinishTheGame uses
 * GameManager.GameFinish as a guard, so only one crash sequence runs at a time. crashedBefore is
 * set once a continue is offered; after that, end-of-run hits skip the flash and go straight to
 * game over.
 */
using System.Collections;
using UnityEngine;

public class CollisionDetector : MonoBehaviour {
	TrafficCar trafficCar;
	VehicleEngine vehicleEngine;

	Collider carCollider;
	Collider otherCollider;

	IEnumerator barrierIEnum;

	bool crashedBefore;

	float halfVehicleSizeZ;
	public float HalfVehicleSizeZ {  
		get { return halfVehicleSizeZ; } 
		set { halfVehicleSizeZ = value; }
	}

	void Start() {
		// Needs a Visuals/VehicleCollider child; halfVehicleSizeZ is half its world bounds length,
		// e.g. a box 4 units long gives 2.
		carCollider = transform.Find("Visuals/VehicleCollider").GetComponent<Collider>();

		halfVehicleSizeZ = carCollider.bounds.size.z / 2;

		vehicleEngine = transform.GetComponent<VehicleEngine>();
	}

	void OnTriggerEnter(Collider collider) {
		otherCollider = collider;

		if (collider.tag.Contains("TrafficCarCollider")) {
			TrafficCar otherTrafficCar = collider.transform.parent.GetComponent<TrafficCar>();

			// Overlap test: the traffic car's front edge (center plus half length) is past the
			// player's rear edge plus 0.05. Example: player center 10, half 2 gives 8.05; a car at
			// 5 with half 2 reaches only 7, so the else branch matches it to the player's speed
			// less 2 and it drops back.
			if (collider.bounds.center.z + otherTrafficCar.HalfSizeOfTheCarZ > carCollider.bounds.center.z - halfVehicleSizeZ + 0.05f) {
				// Closing faster than 20 in OneWay or TwoWay ends the run; a slower hit ends it
				// only when auto-brake is off, and then as a continuable crash.
				if (GameManager.Player.SpeedWithoutEffects - otherTrafficCar.actualSpeed > 20 && (GameManager.gameMode == GameManager.GameMode.OneWay || GameManager.gameMode == GameManager.GameMode.TwoWay)) {
					if (!crashedBefore) {
						otherTrafficCar.FlashTheObject();
					}
					FinishTheGame(true);
				} else if (!GameManager.Player.AutoBrake) {
					otherTrafficCar.FlashTheObject();
					FinishTheGame(false);
				}
			}

			else {
				otherTrafficCar.ChangeSpeed(GameManager.Player.SpeedWithoutEffects - 2);
			}
		}

		else if (collider.tag.Contains("RabbitCar")) {
			// Rabbit car fully ahead: its rear edge (center minus half length) is at or beyond the
			// player's front edge less 0.1.
			if (collider.bounds.center.z - collider.transform.parent.GetComponent<TrafficCar>().HalfSizeOfTheCarZ >= carCollider.bounds.center.z + halfVehicleSizeZ - 0.1f) {
				if (!GameManager.Player.AutoBrake) {
					StartCoroutine(WaitForCrash(collider, true));

					// Temas sonrası canının azalmasını sağlar
					int dmg = (int)(GameManager.Player.Speed - collider.transform.parent.GetComponent<TrafficCar>().actualSpeed);
					// Damage comes from the closing speed using Speed, not SpeedWithoutEffects,
					// truncated to int. Example: 60 against 40 gives 20, and integer
					// Random.Range(20, 40) picks 20 to 39.
					collider.transform.parent.GetComponent<RabbitCar>().DecreaseHealth(Random.Range(dmg, dmg * 2), 1);
				}

				// Called on every front contact, whether auto-brake is on or not.
				collider.transform.parent.GetComponent<RabbitCar>().PlayerIsClose(10f);
			}

			else if (collider.bounds.center.z + collider.transform.parent.GetComponent<TrafficCar>().HalfSizeOfTheCarZ < carCollider.bounds.center.z - halfVehicleSizeZ + 0.05f) {
				// Rabbit car fully behind the player: damage is 50 to 99 with last argument -1,
				// where front hits pass 1 and side hits pass 0.
				collider.transform.parent.GetComponent<RabbitCar>().DecreaseHealth(Random.Range(50, 100), -1);
			}

			else {
				// Side-by-side overlap: true is passed when the rabbit car's center has the
				// greater x.
				if (collider.bounds.center.x > carCollider.bounds.center.x) {
					LockUnlockCall(true);
				} else {
					LockUnlockCall(false);
				}
				collider.transform.parent.GetComponent<RabbitCar>().DecreaseHealth(Random.Range(20, 40), 0);
			}
		}
	}

	IEnumerator FinishTheGameCoroutine(bool isEndOfTheGame) {
		// The crash screen shows and the HUD hides for two seconds before the outcome is chosen.
		vehicleEngine.onCrash.Invoke(true);

		GameManager.MenuManager.CrashScreenActivator(true);

		GameManager.MenuManager.HUD.gameObject.SetActive(false);

		yield return new WaitForSeconds(2);

		GameManager.MenuManager.CrashScreenActivator(false);

		if (isEndOfTheGame) {
			// A continue is offered once per run and only past 5000 TotalDistance; the player's
			// speed, engine and RPM audio restart from 50.
			if (!crashedBefore && GameManager.LevelManager.TotalDistance > 5000) {
				crashedBefore = true;
				GameManager.MenuManager.ShowContinueMenu();

				GameManager.Player.SpeedWithoutEffects = 50;
				GameManager.Player.VehicleEngine.ResetTheSpeed();
				GameManager.Player.VehicleModel.transform.GetComponent<VehicleAudioWwise>().ResetTheRPMValues();
			}
			else { GameManager.instance.GameOver(); }
		} else {
			GameManager.Player.AutoBrake = true;
			ContinueGameWithCount();
		}
		// Cleared after the two-second wait on every branch, so a later hit can start a new
		// sequence.
		GameManager.GameFinish = false;
	}

	// Oyunu devam ettirmek için devam et panelindeki geri sayım yapan fonksiyon
	void ContinueGameWithCount() {
		// Applies the same speed, engine and audio reset as the continue path, then signals
		// onCrash(false) to end the crash state.
		GameManager.MenuManager.ResumeGameAfterCrash();
		GameManager.Player.SpeedWithoutEffects = 50;
		GameManager.Player.VehicleEngine.ResetTheSpeed();
		GameManager.Player.VehicleModel.transform.GetComponent<VehicleAudioWwise>().ResetTheRPMValues();
		GameManager.Player.VehicleEngine.onCrash.Invoke(false);
	}

	// Oyunu sonlandıran veya devam ettiren fonksiyon
	public void FinishTheGame(bool condition) {
		// A hit that arrives while a sequence is already running is ignored.
		if (!GameManager.GameFinish) {
			GameManager.GameFinish = true;

			IEnumerator coroutine = FinishTheGameCoroutine(condition);
			StartCoroutine(coroutine);
		}
	}

	// Çarpışmadan sonra bekleyen fonksiyon
	IEnumerator WaitForCrash(Collider collider, bool isRabbit) {
		// The car is kept in the shared trafficCar field, which the slowdown coroutines act on; a
		// later call replaces it.
		trafficCar = collider.transform.parent.GetComponent<TrafficCar>();
		trafficCar.CrashOccured = true;

		// Eğer duruyorsa araç crashlesin
		if (trafficCar.actualSpeed <= 1 && (GameManager.gameMode == GameManager.GameMode.OneWay || GameManager.gameMode == GameManager.GameMode.TwoWay)) {
			if (!crashedBefore) {
				trafficCar.FlashTheObject();
			}
			FinishTheGame(true);
		}

		else if (collider.bounds.center.z - collider.transform.parent.GetComponent<TrafficCar>().HalfSizeOfTheCarZ >= carCollider.bounds.center.z + halfVehicleSizeZ - 0.1f) {
			if (!isRabbit) {
				// A car ahead is pushed to the player's speed plus 2 so it pulls away while the
				// player auto-brakes without steering.
				trafficCar.ChangeSpeed(GameManager.Player.SpeedWithoutEffects + 2);
				StartCoroutine(SlowDownTrafficCarWithSteer(0));
			}
			else { StartCoroutine(SlowDownTrafficCarWithSteerRabbit(0)); }
		}

		// Player Traffic Cardan sola dönük player yukarda veya aşağıda
		else {
			if (collider.bounds.center.x > carCollider.bounds.center.x) {
				LockUnlockCall(true);
			}

			// Player Traffic Cardan sağa dönük player yukarda veya aşağıda
			else {
				LockUnlockCall(false);
			}

			// Traffic Cardan sola dönmesi
			if (collider.bounds.center.x < carCollider.bounds.center.x) {
				StartCoroutine(SlowDownTrafficCarWithSteer(1));
			}

			// Traffic Cardan sağa dönmesi
			else {
				StartCoroutine(SlowDownTrafficCarWithSteer(-1));
			}
		}
		yield return new WaitForSeconds(1);
	}

	void LockUnlockCall(bool condition) {
		// Stopping the previous lock first means an older coroutine cannot unlock the newer lock
		// early; rapid side hits restart the 0.1 second lock.
		if (barrierIEnum != null) { StopCoroutine(barrierIEnum); }
		barrierIEnum = LockUnlockIEnum(condition);
		StartCoroutine(barrierIEnum);
	}

	IEnumerator LockUnlockIEnum(bool condition) {
		// Unlocking before locking clears any lock left over from a stopped coroutine.
		GameManager.LevelManager.UnlockTheMovement();

		GameManager.LevelManager.LockTheMovement(condition);

		yield return new WaitForSeconds(0.1f);

		GameManager.LevelManager.UnlockTheMovement();
	}

	// Traffic Carı yavaşlatan fonksiyon
	IEnumerator SlowDownTrafficCarWithSteer(int steerVal) {
		// Takes control until the player is at or below 50, polling every 0.2 seconds. It then
		// waits 5 divided by the braking duration, e.g. 2.5 seconds for a duration of 2, before
		// handing back brake and steer.
		GameManager.Player.AutoSteer = steerVal;
		GameManager.Player.AutoBrake = true;
		GameManager.MenuManager.HUD.AutoBrakeWarning.SetActive(true);

		print("AutoBrake ac");

		trafficCar.SlowDownTheTrafficCar(0);

		while (GameManager.Player.SpeedWithoutEffects > 50) {
			yield return new WaitForSeconds(0.2f);
		}

		print(5 / GameManager.Player.VehicleEngine.GetBrakingDuration());

		yield return new WaitForSeconds(5 / GameManager.Player.VehicleEngine.GetBrakingDuration());

		print("AutoBrake kapat");

		GameManager.MenuManager.HUD.AutoBrakeWarning.SetActive(false);
		GameManager.Player.AutoBrake = false;
		GameManager.Player.AutoSteer = 0;
	}

	// Rabbit İçin
	IEnumerator SlowDownTrafficCarWithSteerRabbit(int steerVal) {
		// Brakes until the player falls to three fifths of the starting speed, e.g. 80 to 48,
		// while the rabbit car drops toward half the player's speed; no HUD warning is shown.
		GameManager.Player.AutoSteer = steerVal;
		GameManager.Player.AutoBrake = true;

		float speedOfThePlayer = GameManager.Player.SpeedWithoutEffects;

		trafficCar.SlowDownTheTrafficCar(GameManager.Player.SpeedWithoutEffects / 2);

		while (GameManager.Player.SpeedWithoutEffects > speedOfThePlayer * 3 / 5) {
			yield return new WaitForSeconds(0.2f);
		}
		GameManager.Player.AutoBrake = false;
		GameManager.Player.AutoSteer = 0;
	}
}
