/*
 * Runs on a trigger that is a child of a traffic car. When that trigger touches another traffic
 * car, a rabbit car or the player, it adjusts the car's speed, brake lights and flashers. Contacts
 * outside the creation range ahead or behind recycle cars instead. Only the car with the lower z
 * reacts; it matches the speed of the car ahead less 2 or stops. Crash state spreads between cars
 * through CrashOccured. Each time the brake lights turn on, a timer turns them off five seconds
 * later.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class LogicCollision : MonoBehaviour {
	TrafficCar trafficCar;
	TrafficCar otherTrafficCar;

	void OnEnable() { 
		// The parent must carry a TrafficCar; brake lights are reset on every enable, which
		// includes reuse from the pool.
		trafficCar = transform.parent.GetComponent<TrafficCar>();
		trafficCar.TurnOffBrakes();
	}

	void OnTriggerEnter(Collider collider) {
		if (collider.tag.Contains("TrafficCarCollider")) {
			otherTrafficCar = collider.transform.parent.GetComponent<TrafficCar>();

			// Aracı havuzlanmış objesi olarak yeniden kullanmak için
			if (trafficCar.TrafficCarCollider.bounds.center.z > GameManager.instance.RangeForCreation || trafficCar.TrafficCarCollider.bounds.center.z < GameManager.instance.RangeForCreationBack) {
				otherTrafficCar.DestroyTheTrafficCar();
				trafficCar.DestroyTheTrafficCar();
			}

			// Çarpışmanın önce kimin tarafından algılanması gerektiğine göre çarpışma seviyeleri
			else if (trafficCar.TrafficCarCollider.bounds.center.z < otherTrafficCar.TrafficCarCollider.bounds.center.z) {
				// A fresh car behind a crashed one, or any rear car while the player auto-brakes,
				// becomes crashed, drops to the front car's speed less 2 and then brakes toward 0.
				if ((!trafficCar.CrashOccured && otherTrafficCar.CrashOccured) || GameManager.Player.AutoBrake) {
					trafficCar.CrashOccured = true;

					trafficCar.ChangeSpeed(otherTrafficCar.actualSpeed - 2);
					trafficCar.SlowDownTheTrafficCar(0);
					StartCoroutine(TurnOnOffBrakes(trafficCar));
					StartCoroutine(trafficCar.TurnFlashersOn());
				}

				else if (!otherTrafficCar.CrashOccured && trafficCar.CrashOccured) {
					otherTrafficCar.CrashOccured = true;
					otherTrafficCar.ChangeSpeed(trafficCar.actualSpeed + 2);
					otherTrafficCar.SlowDownTheTrafficCar(0);
					StartCoroutine(TurnOnOffBrakes(otherTrafficCar));
					StartCoroutine(otherTrafficCar.TurnFlashersOn());
				}

				else if (otherTrafficCar.CrashOccured && trafficCar.CrashOccured) {
					// Both crashed: below 20 the pair stops dead; otherwise the front car brakes
					// and the rear car follows 2 below its speed.
					if (otherTrafficCar.actualSpeed < 20) {
						trafficCar.ChangeSpeed(0);
						otherTrafficCar.ChangeSpeed(0);

						StartCoroutine(TurnOnOffBrakes(trafficCar));
						StartCoroutine(trafficCar.TurnFlashersOn());
						StartCoroutine(TurnOnOffBrakes(otherTrafficCar));
						StartCoroutine(otherTrafficCar.TurnFlashersOn());
					}
					else {
						otherTrafficCar.SlowDownTheTrafficCar(0);
						trafficCar.ChangeSpeed(otherTrafficCar.actualSpeed - 2);
						trafficCar.SlowDownTheTrafficCar(0);

						StartCoroutine(TurnOnOffBrakes(trafficCar));
						StartCoroutine(trafficCar.TurnFlashersOn());
						StartCoroutine(TurnOnOffBrakes(otherTrafficCar));
						StartCoroutine(otherTrafficCar.TurnFlashersOn());
					}
				}

				else if (otherTrafficCar.actualSpeed > 0.5f) {
					trafficCar.ChangeSpeed(otherTrafficCar.actualSpeed - 2);
					StartCoroutine(TurnOnOffBrakes(trafficCar));
				}

				else {
					trafficCar.ChangeSpeed(0);
					StartCoroutine(TurnOnOffBrakes(trafficCar));
					StartCoroutine(trafficCar.TurnFlashersOn());
				}
			}
		}

		else if (collider.tag.Contains("RabbitCar")) {
			otherTrafficCar = collider.transform.parent.GetComponent<TrafficCar>();

			// Aracı havuzlanmış objesi olarak yeniden kullanmak için
			if (trafficCar.TrafficCarCollider.bounds.center.z > GameManager.instance.RangeForCreation || trafficCar.TrafficCarCollider.bounds.center.z < GameManager.instance.RangeForCreationBack) {
				// Out of range, a rabbit contact recycles only this car, never the rabbit car.
				trafficCar.DestroyTheTrafficCar();
			}

			// Çarpışmanın önce kimin tarafından algılanması gerektiğine göre çarpışma seviyeleri
			else if (trafficCar.TrafficCarCollider.bounds.center.z < otherTrafficCar.TrafficCarCollider.bounds.center.z) {
				if (otherTrafficCar.actualSpeed > 0.5f) {
					trafficCar.ChangeSpeed(otherTrafficCar.actualSpeed - 2);
					StartCoroutine(TurnOnOffBrakes(trafficCar));
				}

				else {
					trafficCar.ChangeSpeed(0);
					StartCoroutine(TurnOnOffBrakes(trafficCar));
					StartCoroutine(trafficCar.TurnFlashersOn());
				}
			}
		}

		else if (collider.tag.Contains("Player")) {
			// Reacts only when this car is behind the player and faster; a player at 0.5 or less
			// makes it stop with flashers on.
			if (trafficCar.TrafficCarCollider.bounds.center.z < collider.bounds.center.z && trafficCar.actualSpeed > GameManager.Player.SpeedWithoutEffects) {
				if (GameManager.Player.SpeedWithoutEffects > 0.5f) {
					trafficCar.ChangeSpeed(GameManager.Player.SpeedWithoutEffects - 2);
					StartCoroutine(TurnOnOffBrakes(trafficCar));
				}

				else {
					trafficCar.ChangeSpeed(0);
					StartCoroutine(TurnOnOffBrakes(trafficCar));
					StartCoroutine(trafficCar.TurnFlashersOn());
				}
			}
		}
	}

	// Fren lambaları hala yanarsa sonsuza kadar yanmaması için fren lambalarını bu fonksiyon ile kapatıyoruz
	IEnumerator TurnOnOffBrakes(TrafficCar trafficCar) {
		trafficCar.TurnOnBrakes();

		// Each call runs its own timer, so with overlapping calls the lights go off five seconds
		// after the earlier one.
		yield return new WaitForSeconds(5);

		trafficCar.TurnOffBrakes();
	}
}
