/*
 * Slow-motion powerup. Applying it cancels the other powerups, makes this one active and runs two
 * parallel tween chains. One chain fades a grayscale effect on the active camera to full over
 * fadeInTime, holds it for duration, then fades it out. The other moves the player's
 * SpeedMultiplier to speedFactor and back to 1 on the same timing, then reports completion. Cancel
 * stops both chains and restores normal speed and colour at once, but only while the speed tween
 * is set.
 */
using UnityEngine;

public class SlowMotion : Powerup {
	float speedFactor = 0.5f;
	float duration = 5f;
	float fadeInTime = 0.5f;
	float fadeOutTime = 2.5f;

	SimpleTween.Tween tweenSpeedMultiplier;
	SimpleTween.Tween tweenGrayScale;

	UnityStandardAssets.ImageEffects.Grayscale grayScaleEffect;
	 
	bool slowMotionEnabled;

	public bool SlowMotionEnabled{
		get{ 
			return slowMotionEnabled;
		}
		set{
			slowMotionEnabled = value;
		}
	}

	public override void ApplyPowerup ()
	{
		slowMotionEnabled = true;
		// Code 0 announces the start with the full length, 0.5+5+2.5=8 seconds; Cancel sends code
		// 1.
		GameManager.instance.OnPowerUpClicked.Invoke (0, duration + fadeInTime + fadeOutTime);
		SoundManagerWwise.instance.PlayEvent(SoundManagerWwise.slow_motion);

		//switch off all other powerups
		PowerupManager.CancelAllPowerups ();
		PowerupManager.ActivePowerup = this;

		//handle grayscale
		grayScaleEffect = GameManager.Player.VehicleCameraController.ActiveCamera.GetComponent<UnityStandardAssets.ImageEffects.Grayscale> ();
		grayScaleEffect.enabled = true;

		// The fade-out is chained in OnCompleted with a delay of duration, so the gray stays at
		// full strength that long before fading.
		tweenGrayScale = SimpleTween.SimpleTweener.AddTween (
			() => grayScaleEffect.effectAmount,
			(float x) => grayScaleEffect.effectAmount = x, 1f, fadeInTime)
			.Ease (SimpleTween.Easing.EaseLinear).OnCompleted (

				() => {
					//handle grayscale
					tweenGrayScale = SimpleTween.SimpleTweener.AddTween (
						() => grayScaleEffect.effectAmount,
						(float x) => grayScaleEffect.effectAmount = x, 0f, fadeOutTime)
						.Ease (SimpleTween.Easing.EaseLinear)
						.Delay (duration).OnCompleted (() => 
							{
								// The effect component is switched off only after the fade-out
								// finishes.
								grayScaleEffect.enabled = false;
							});
				});

		// The player is captured once, so every tween closure works on the same object.
		PlayerControl player = GameManager.Player;

		// Create a tween to alter the speedMultiplier.
		// NB We get/set the value from/to the player.
		tweenSpeedMultiplier = SimpleTween.SimpleTweener.AddTween (
			() => player.SpeedMultiplier, 
			(float x) => player.SpeedMultiplier = x, speedFactor, fadeInTime)
				.Ease (SimpleTween.Easing.EaseLinear).OnCompleted (
				() => {
		// Once the tween has completed do a reverse tween on the speedMultiplier
					tweenSpeedMultiplier = SimpleTween.SimpleTweener.AddTween (
						() => player.SpeedMultiplier, 
						(float x) => player.SpeedMultiplier = x, 1f, fadeOutTime)
							.Ease (SimpleTween.Easing.EaseLinear)
							.Delay (duration).OnCompleted (() => {
						SoundManagerWwise.instance.PlayEvent(SoundManagerWwise.slow_motion_to_normal);
						// Clearing the tween marks the powerup as finished, so a later Cancel does
						// nothing.
						tweenSpeedMultiplier = null;
						slowMotionEnabled = false;
						PowerupManager.OnPowerupCompleted (this);
					});
				});
	}
	public override void Cancel ()
	{
		//if the tween is active cancel it.
		if (tweenSpeedMultiplier != null) {
			// Only a slow motion still in progress sends code 1 and reverts state, which keeps
			// repeated cancels harmless.
			GameManager.instance.OnPowerUpClicked.Invoke (1, duration + fadeInTime + fadeOutTime);
			SimpleTween.SimpleTweener.RemoveTween (tweenSpeedMultiplier);

			//handle grayscale
			if(tweenGrayScale != null){
				// The grayscale is reset directly rather than faded out.
				grayScaleEffect.enabled = false;
				grayScaleEffect.effectAmount = 0f;
				SimpleTween.SimpleTweener.RemoveTween (tweenGrayScale);

			}
			SoundManagerWwise.instance.PlayEvent(SoundManagerWwise.slow_motion_to_normal);
			// Speed snaps back to 1 instead of easing back.
			GameManager.Player.SpeedMultiplier = 1f;
			tweenSpeedMultiplier = null;
			tweenGrayScale = null;
			slowMotionEnabled = false;
		}
	}
}
