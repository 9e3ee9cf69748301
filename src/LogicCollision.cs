using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Trigger ahead of a traffic car that slows it for what is in front and passes crash states down a
/// queue.
/// </summary>
public class LogicCollision : MonoBehaviour {
	TrafficCar trafficCar;
	TrafficCar trafficCar2;

	void OnEnable() { 
		trafficCar = transform.parent.GetComponent<TrafficCar>();
		// A pooled car may return with brake lights on, so they are cleared on enable.
		trafficCar.TurnOffBrakes();
	}

	void OnTriggerEnter(Collider collider) {
		if (collider.tag.Contains("TrafficCarCollider")) {
			trafficCar2 = collider.transform.parent.GetComponent<TrafficCar>();

			// Aracı havuzlanmış objesi olarak yeniden kullanmak için
			if (trafficCar.TrafficCarCollider.bounds.center.z > GameManager.instance.RangeForCreation || trafficCar.TrafficCarCollider.bounds.center.z < GameManager.instance.RangeForCreationBack) {
				trafficCar2.DestroyTheTrafficCar();
				trafficCar.DestroyTheTrafficCar();
			}

			// Çarpışmanın önce kimin tarafından algılanması gerektiğine göre çarpışma seviyeleri
			else if (trafficCar.TrafficCarCollider.bounds.center.z < trafficCar2.TrafficCarCollider.bounds.center.z) {
				if ((!trafficCar.CrashOccured && trafficCar2.CrashOccured) || GameManager.Player.AutoBrake) {
					trafficCar.CrashOccured = true;

					// The follower is kept 2 below the car ahead.
					trafficCar.ChangeSpeed(trafficCar2.actualSpeed - 2);
					trafficCar.SlowDownTheTrafficCar(0);
					StartCoroutine(TurnOnOffBrakes(trafficCar));
					StartCoroutine(trafficCar.TurnFlashersOn());
				}

				else if (!trafficCar2.CrashOccured && trafficCar.CrashOccured) {
					trafficCar2.CrashOccured = true;
					trafficCar2.ChangeSpeed(trafficCar.actualSpeed + 2);
					trafficCar2.SlowDownTheTrafficCar(0);
					StartCoroutine(TurnOnOffBrakes(trafficCar2));
					StartCoroutine(trafficCar2.TurnFlashersOn());
				}

				else if (trafficCar2.CrashOccured && trafficCar.CrashOccured) {
					// Both crashed and the leader under 20: both stop outright.
					if (trafficCar2.actualSpeed < 20) {
						trafficCar.ChangeSpeed(0);
						trafficCar2.ChangeSpeed(0);

						StartCoroutine(TurnOnOffBrakes(trafficCar));
						StartCoroutine(trafficCar.TurnFlashersOn());
						StartCoroutine(TurnOnOffBrakes(trafficCar2));
						StartCoroutine(trafficCar2.TurnFlashersOn());
					}
					else {
						trafficCar2.SlowDownTheTrafficCar(0);
						trafficCar.ChangeSpeed(trafficCar2.actualSpeed - 2);
						trafficCar.SlowDownTheTrafficCar(0);

						StartCoroutine(TurnOnOffBrakes(trafficCar));
						StartCoroutine(trafficCar.TurnFlashersOn());
						StartCoroutine(TurnOnOffBrakes(trafficCar2));
						StartCoroutine(trafficCar2.TurnFlashersOn());
					}
				}

				else if (trafficCar2.actualSpeed > 0.5f) {
					trafficCar.ChangeSpeed(trafficCar2.actualSpeed - 2);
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
			trafficCar2 = collider.transform.parent.GetComponent<TrafficCar>();

			// Aracı havuzlanmış objesi olarak yeniden kullanmak için
			if (trafficCar.TrafficCarCollider.bounds.center.z > GameManager.instance.RangeForCreation || trafficCar.TrafficCarCollider.bounds.center.z < GameManager.instance.RangeForCreationBack) {
				trafficCar.DestroyTheTrafficCar();
			}

			// Çarpışmanın önce kimin tarafından algılanması gerektiğine göre çarpışma seviyeleri
			else if (trafficCar.TrafficCarCollider.bounds.center.z < trafficCar2.TrafficCarCollider.bounds.center.z) {
				if (trafficCar2.actualSpeed > 0.5f) {
					trafficCar.ChangeSpeed(trafficCar2.actualSpeed - 2);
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
			// Brakes only when this car is behind the player and faster.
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

		// Brake lights go off after 5 s whatever the speed.
		yield return new WaitForSeconds(5);

		trafficCar.TurnOffBrakes();
	}
}
