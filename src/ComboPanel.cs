/*
 * Shows the close-call combo count on a HUD panel and animates it with SimpleTweener. Awake caches
 * the text, the rect, the start scale and the resting anchored position. Start registers the panel
 * with the HUD and hides it. StartComboPanel shows the panel and slides it left by comboMovement,
 * ShowComboPanel updates the count with a kick pulse, and CloseComboPanel hides it and slides it
 * back to rest.
 */
using SimpleTween;
using UnityEngine;
using UnityEngine.UI;

public class ComboPanel : MonoBehaviour {
	//-- Combo --//
	Tween comboTween;
	Tween comboSlideTween;

    public int comboMovement = 270;

    GameObject comboPanel;
    Text comboText;

    RectTransform comboRect;

    Vector2 comboStartScale;
    Vector2 comboPanelLoc;

    void Awake() {
        comboText = transform.Find("ComboText").GetComponent<Text>();

        comboPanel = transform.gameObject;

        comboRect = comboPanel.GetComponent<RectTransform>();

        comboStartScale = comboRect.localScale;
        comboPanelLoc = comboRect.anchoredPosition;
    }

    void Start() {
        GameManager.MenuManager.HUD.ComboPanel = this;
        comboPanel.SetActive(false);
    }

    public void ShowComboPanel(int closeCallCombo) {
        // The format prints the integer in decimal without padding, e.g. 7 shows as 7.
        comboText.text = string.Format("{00:D}", closeCallCombo);

		// Resetting the scale before each pulse keeps repeated calls from compounding the 1.1
		// growth.
		comboRect.localScale = comboStartScale;
		SimpleTweener.RemoveTween(comboTween);
		comboTween = SimpleTweener.AddTween(
			() => comboRect.localScale,
			(x) => comboRect.localScale = x,
			1.1f * comboRect.localScale,
			0.8f).Ease(Easing.EaseKick);
    }

    public void CloseComboPanel() {
		SimpleTweener.RemoveTween(comboTween);
		SimpleTweener.RemoveTween(comboSlideTween);

		if (gameObject.activeInHierarchy) {
			// The panel hides immediately; the slide tween then returns it to its resting position
			// for the next StartComboPanel.
			comboPanel.SetActive(false);
		}

		comboSlideTween = SimpleTweener.AddTween(
			() => comboRect.anchoredPosition,
			(x) => comboRect.anchoredPosition = x,
			new Vector2(comboPanelLoc.x, comboPanelLoc.y),
			1).Ease(Easing.EaseOut).OnCompleted(() => {
				if (gameObject.activeSelf) {
					comboPanel.SetActive(false);
				}
			});
    }

    public void StartComboPanel(int closeCallCombo) {
        comboPanel.SetActive(true);
        comboText.text = string.Format("{00:D}", closeCallCombo);

		SimpleTweener.RemoveTween(comboSlideTween);
		comboSlideTween = SimpleTweener.AddTween(
			() => comboRect.anchoredPosition,
			(x) => comboRect.anchoredPosition = x,
			new Vector2(comboPanelLoc.x - comboMovement, comboPanelLoc.y),
			0.5f).Ease(Easing.EaseIn);
    }
}
