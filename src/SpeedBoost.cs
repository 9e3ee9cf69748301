/*
 * Held-button nitro boost: pressing the UI element starts the boost, and releasing it or crashing
 * ends it. Init must run first to read the active camera, the nitro multiplier and the image
 * effect and to subscribe to crashes. Starting cancels the other powerups, enables auto speed and
 * a vignette effect, widens the field of view by 5 degrees and ramps SpeedMultiplier to the nitro
 * multiplier through coroutines. Ending runs the reverse ramps and restores the saved auto-speed
 * option. ApplyPowerup does nothing, so the boost is driven only through pointer events or direct
 * calls.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.EventSystems;

public class SpeedBoost : Powerup, IPointerDownHandler, IPointerUpHandler {
	Camera activeCamera;
	float startField;
	float endField;
	IEnumerator enumCamera;
	IEnumerator enumSpeed;

	public float BoostAmount {
		get {
			return boostAmount;
		}
		set {
			boostAmount = value;
		}
	}

	PlayerControl player;
	float boostAmount = 1.5f;
	float boostTime = 1f;
	float fadeInTime = 3f;
	float fadeOutTime = 2f;

	bool hasNitro;
	bool nitroEnabled;

	public bool HasNitro{
		get{
			return hasNitro;
		}
		set{
			hasNitro = value;
		}
	}

	public bool NitroEnabled{
		get{
			return nitroEnabled;
		}
		set{
			nitroEnabled = value;
		}
	}

	UnityStandardAssets.ImageEffects.VignetteAndChromaticAberration boostEffect;

	public void Init(){
		activeCamera = GameManager.Player.VehicleCameraController.ActiveCamera;

		// startField is the widened boost view and endField the normal one, both taken from the
		// camera's current field of view.
		startField = activeCamera.fieldOfView + 5f;
		endField = activeCamera.fieldOfView;

		boostAmount = GameManager.Player.VehicleEngine.NitroMult;

		// Boost time grows with the multiplier; for example NitroMult 1.5 gives 5*1.5-4.5=3
		// seconds.
		boostTime = 5f * GameManager.Player.VehicleEngine.NitroMult - 4.5f;

		nitroEnabled = false;

		// A multiplier below 1.01 gives no real boost, so the button is hidden; hasNitro is still
		// set true afterwards.
		if (boostAmount < 1.01f) {
			gameObject.SetActive (false);
		}

		hasNitro = true;

		boostEffect = activeCamera.GetComponent<UnityStandardAssets.ImageEffects.VignetteAndChromaticAberration> ();
		player = GameManager.Player;
		player.VehicleEngine.onCrash += OnCrashed;
	}

	void OnCrashed(bool condition){
		if (condition) {
			EndPowerUp ();
		}
	}

	void ChangeActiveCamera(){

		activeCamera = GameManager.Player.VehicleCameraController.ActiveCamera;
		startField = activeCamera.fieldOfView + 5f;
		endField = activeCamera.fieldOfView;
		boostEffect = activeCamera.GetComponent<UnityStandardAssets.ImageEffects.VignetteAndChromaticAberration> ();


	}

	public void OnPointerDown(PointerEventData data){

		// If the player has switched camera since the last press, the field-of-view targets and
		// the effect are re-read from the new camera.
		if (GameManager.Player.VehicleCameraController.ActiveCamera != activeCamera) {
			
			ChangeActiveCamera ();	

		}
			
		StartPowerUp ();
	}

	public void OnPointerUp(PointerEventData data){
		EndPowerUp ();
	}

	public void StartPowerUp(){

		// Without nitro a press has no effect.
		if (hasNitro) {
			nitroEnabled = true;
			PowerupManager.CancelAllPowerups ();
			PowerupManager.ActivePowerup = this;
			SoundManagerWwise.instance.PlayEvent(SoundManagerWwise.boost_car);
			// Code 2 announces the boost start with fadeInTime+boostTime; Cancel sends code 3 with
			// the same length.
			GameManager.instance.OnPowerUpClicked.Invoke (2, fadeInTime + boostTime);

			// Running ramps are stopped before new ones start, so a fade-out and a fade-in never
			// fight over the same value.
			if (enumCamera != null) {
				StopCoroutine (enumCamera);
			}
			if (enumSpeed != null) {
				StopCoroutine (enumSpeed);
			}

			boostEffect.enabled = true;

			player.AutoSpeed = true;
			// The camera widens four times faster than the speed ramps up: 0.75 s against 3 s with
			// the defaults.
			enumCamera = LerpCameraFadeIn (fadeInTime / 4);
			StartCoroutine (enumCamera);

			enumSpeed = LerpSpeedMultFadeIn (fadeInTime);
			StartCoroutine (enumSpeed);

			GameManager.Player.VehicleLightManager.StartNitro();
		}
	}

	IEnumerator LerpCameraFadeIn(float overTime){
		
		float startTime = Time.time;
		// The lerp starts from the current value, so a fade-in that interrupts a fade-out
		// continues without a jump.
		float startVal = activeCamera.fieldOfView;

		while (Time.time < startTime + overTime) {
			activeCamera.fieldOfView = Mathf.Lerp (startVal, startField, (Time.time - startTime) / overTime);
			yield return null;
		}

	}

	IEnumerator LerpSpeedMultFadeIn(float overTime){
		float startTime = Time.time;
		float startVal = player.SpeedMultiplier;

		while (Time.time < startTime + overTime) {
			player.SpeedMultiplier = Mathf.Lerp (startVal, boostAmount, (Time.time - startTime) / overTime);
			yield return null;
		}
		// The final assignment lands exactly on the target, because the loop exits before the
		// fraction reaches 1.
		player.SpeedMultiplier = boostAmount;

	}

	IEnumerator LerpSpeedMultFadeOut(float overTime){
		float startTime = Time.time;
		float startVal = player.SpeedMultiplier;

		while (Time.time < startTime + overTime) {
			player.SpeedMultiplier = Mathf.Lerp (startVal, 1f, (Time.time - startTime) / overTime);
			yield return null;
		}
		player.SpeedMultiplier = 1f;
	}

	IEnumerator LerpCameraFadeOut(float overTime){
		float startTime = Time.time;
		float startVal = activeCamera.fieldOfView;

		while (Time.time < startTime + overTime) {
			activeCamera.fieldOfView = Mathf.Lerp (startVal, endField, (Time.time - startTime) / overTime);
			yield return null;
		}
		activeCamera.fieldOfView = endField;
	}

	public override void ApplyPowerup ()
	{
	}

	public override void Cancel ()
	{
		// Cancel handles the lights, camera, effect and auto speed only; EndPowerUp starts the
		// speed ramp-down.
		GameManager.Player.VehicleLightManager.StopNitro();

		GameManager.instance.OnPowerUpClicked.Invoke (3, fadeInTime + boostTime);
		if (enumCamera!=null) {
			StopCoroutine(enumCamera);
		}
		if (enumSpeed != null) {
			StopCoroutine (enumSpeed);
		}
		// A coroutine cannot be started on an inactive object, so in that case the field of view
		// snaps back instead.
		if (isActiveAndEnabled) {
			enumCamera = LerpCameraFadeOut (fadeOutTime);
			StartCoroutine (enumCamera);
		} else {
			activeCamera.fieldOfView = endField;
		}
		boostEffect.enabled = false; 
		player.AutoSpeed = SaveManager.GetAutoSpeedOption ();
	}


	public void EndPowerUp(){
		
		SoundManagerWwise.instance.PauseEvent(SoundManagerWwise.boost_car, 0);
		Cancel ();
		// Speed falls back over three times fadeOutTime, 6 s by default, slower than the 2 s
		// camera fade; when inactive it is reset at once.
		enumSpeed = LerpSpeedMultFadeOut (fadeOutTime * 3);
		if (isActiveAndEnabled) {
			StartCoroutine (enumSpeed);
		} else {
			player.SpeedMultiplier = 1f;
		}
		nitroEnabled = false;
	}
}
