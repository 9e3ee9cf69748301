/*
 * Outside the scene named "MainMenu_Racer" the object turns itself off at once. In that scene,
 * Start fades the Image's alpha to 0 linearly over one second and then deactivates the object.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using SimpleTween;
using UnityEngine.SceneManagement;

public class Fader : MonoBehaviour {
	
	private Image faderImage;
	private Color fadeColor;

	void Awake () {
		if (SceneManager.GetActiveScene().name != "MainMenu_Racer")
			gameObject.SetActive(false);
	}
	
	void Start () {
		faderImage = GetComponent<Image>();
		fadeColor = faderImage.color;


		StartCoroutine(StartCrossFadeOut());
	}

	IEnumerator StartCrossFadeOut () {
		// Waits one frame before the tween is added. The target colour is the image's own colour
		// with alpha set to 0.
		yield return null;
		fadeColor.a = 0;

		SimpleTweener.AddTween( ()=>{ return faderImage.color; }, (x)=>{ faderImage.color = x; }, fadeColor, 1f)
			.Ease(Easing.EaseLinear)
				.OnCompleted(()=> { 
					gameObject.SetActive(false);
			});
	}
}
