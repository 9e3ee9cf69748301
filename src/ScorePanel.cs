/*
 * Shows the score as a zero-padded seven-digit number and registers itself with the HUD on Start.
 */
using UnityEngine;
using UnityEngine.UI;
public class ScorePanel : MonoBehaviour 
{
	Text scoreText;

	void Awake(){
		scoreText = transform.Find ("ScoreText").GetComponent<Text>();
	}

	public void SetScoreText(int totalScore){
		if (scoreText != null) {
			// D7 pads with leading zeros, so 4213 becomes 0004213.
			scoreText.text = string.Format("{0:D7}", totalScore);
		}
	}
	void Start(){
		GameManager.MenuManager.HUD.ScorePanel = this;
	}
}
