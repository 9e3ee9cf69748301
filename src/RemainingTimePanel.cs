/*
 * Time-attack countdown HUD. When it is enabled outside the main menu scene, it records a
 * real-time start, restarts the countdown coroutine and tweens a fill bar from the remaining share
 * down to empty. totalTime holds the seconds left: OnDisable subtracts the time spent enabled, so
 * a later enable resumes from there, and a crash takes five seconds off. When time runs out, the
 * coroutine sets the text to 0 and calls GameOver.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class RemainingTimePanel : MonoBehaviour {
	Image remainingTimeProgress;
	Text remainingTimeText;
	float totalTime;
	int secondsLeft;
	float startTime;
	SimpleTween.Tween remainingTimeTween;
	/// <summary>
	/// The full budget in seconds; the fill bar shows totalTime as a fraction of it.
	/// </summary>
	float firstTotalTime = 100;

	void Awake(){
		remainingTimeProgress = transform.Find ("SlowTimeRemaining").GetComponent<Image>();
		remainingTimeText = transform.Find("RemainingtimeText").GetComponent<Text>();
		totalTime = firstTotalTime;
		secondsLeft = 0;
	}
	public IEnumerator UpdateRemainingTime(){
        
		// Unscaled waits and realtimeSinceStartup keep the countdown independent of
		// Time.timeScale.
		yield return new WaitForSecondsRealtime(0.25f);

		// Above the last five seconds, the text updates every 0.25 s without sound.
		while (remainingTimeProgress != null && Time.realtimeSinceStartup < startTime + totalTime - 5f) {
			// The +1 rounds up, so 12.3 s left shows 13 and the display never shows 0 while time
			// remains.
			secondsLeft = (int)((startTime + totalTime) - Time.realtimeSinceStartup) + 1;
			remainingTimeText.text = secondsLeft.ToString ();
			yield return new WaitForSecondsRealtime(0.25f);
		}
		// The final five seconds tick once per real second with a tick-tock sound.
		while(remainingTimeProgress != null && Time.realtimeSinceStartup < startTime + totalTime){
			SoundManagerWwise.instance.PlayEvent(SoundManagerWwise.tick_tock);
			secondsLeft = (int)((startTime + totalTime)-Time.realtimeSinceStartup)+1;
			remainingTimeText.text = secondsLeft.ToString();
			yield return new WaitForSecondsRealtime(1f);
		}
		if(remainingTimeText != null){
			remainingTimeText.text = "0";
		}
		print ("GameOver");
		GameManager.instance.GameOver();
	}

	void StartTheFillAmountTween(){

		SimpleTween.SimpleTweener.RemoveTween (remainingTimeTween);
		// The bar starts at the remaining fraction, for example 60 s left of 100 gives 0.6, and
		// drains linearly to 0 over those 60 s.
		remainingTimeProgress.fillAmount = totalTime /firstTotalTime;
			
		remainingTimeTween = SimpleTween.SimpleTweener.AddTween (
			() => remainingTimeProgress.fillAmount,
			(float x) => remainingTimeProgress.fillAmount = x, 0, totalTime)
				.Ease (SimpleTween.Easing.EaseLinear);

	}

	void Start(){
		GameManager.MenuManager.HUD.RemainingTimePanel = this;
		GameManager.Player.VehicleEngine.onCrash += OnCrashed;
	}
	void OnEnable(){
		if (SceneManager.GetActiveScene ().name != "MainMenu_Racer") {
			if (GameManager.gameMode == GameManager.GameMode.TimeAttack) {
				startTime = Time.realtimeSinceStartup;
				// Stopping by name first keeps a single countdown running after re-enabling.
				StopCoroutine ("UpdateRemainingTime");
				StartCoroutine ("UpdateRemainingTime");
				StartTheFillAmountTween ();
			}
		}
	}
	void OnDisable(){
		totalTime = totalTime - (Time.realtimeSinceStartup-startTime);
	}

	void OnCrashed(bool condition){
		if(condition){
			// The running loops reread totalTime on each pass, so the end moves five seconds
			// earlier; the fill tween is not restarted here.
			totalTime = totalTime - 5f;
		}
	}
}
