/*
 * HUD panel that shows the distance to the chased vehicle and a five-second escape countdown.
 * ChangeDistanceValue writes the distance and moves two icons in opposite directions from the
 * police icon's start position. UpdateRemainingTime is a coroutine started by other code: it
 * drains a fill bar over 5 s and shows the whole seconds left. It then hides the timer, calls
 * another target and records a miss. Start registers the panel with the HUD.
 */
using UnityEngine;
using UnityEngine.UI;
using SimpleTween;
using System.Collections;

public class DistanceWithThiefPanel : MonoBehaviour {

    private Image rabbitOutProgress;
    private Text remainingTimeText;
    private Text distanceText;
    private GameObject rabbitOutTimer;

    private IEnumerator instanceIEnum;
    private RectTransform rabbitIcon;
    private RectTransform policeIcon;

    private Vector3 initialIconPosition;
    private Vector3 tempIconPosition;

    private void Awake()
    {
        rabbitOutTimer = transform.Find("RabbitOutTimer").gameObject;
        rabbitOutProgress = rabbitOutTimer.transform.Find("RabbitOutRemaining").GetComponent<Image>();
        remainingTimeText = rabbitOutTimer.transform.Find("RemainingTimeText").GetComponent<Text>();
        distanceText = transform.Find("RemainingDistanceText").GetComponent<Text>();
        rabbitIcon = transform.Find("CarIconGroup/RabbitCarIcon").GetComponent<RectTransform>();
        policeIcon = transform.Find("CarIconGroup/PoliceCarIcon").GetComponent<RectTransform>();
        // Both icons are placed relative to this one saved position.
        initialIconPosition = policeIcon.localPosition;

        remainingTimeText.text = 5.ToString();
    }

    public void ChangeDistanceValue(float zValue)
    {
        distanceText.text = zValue.ToString();

        float wantedXPos;

        // Positive gaps are scaled by 0.4 and negative gaps by 0.6, e.g. 10 moves each icon 4
        // units and -10 moves each 6 units, in mirrored directions.
        if (zValue>0)
            wantedXPos = zValue * 0.4f;
        else
            wantedXPos = zValue * 0.6f;

        tempIconPosition = initialIconPosition;
        tempIconPosition.x += wantedXPos;
        rabbitIcon.localPosition = tempIconPosition;

        tempIconPosition = initialIconPosition;
        tempIconPosition.x -= wantedXPos;
        policeIcon.localPosition = tempIconPosition;
    }

    public IEnumerator UpdateRemainingTime()
    {
        rabbitOutTimer.SetActive(true);
        // The fill tweens linearly from its current value to 0 over 5 s; on completion it resets
        // to 1, ready for the next run.
        SimpleTweener.AddTween(() => rabbitOutProgress.fillAmount, x => rabbitOutProgress.fillAmount = x, 0f, 5f).Ease(Easing.EaseLinear).
            OnCompleted(() => rabbitOutProgress.fillAmount = 1f);

         for (int i = 0; i<4; i++)
        {
            yield return new WaitForSeconds(1f);
            // fill*5 approximates the seconds left, and adding 1 counts the truncated second
            // upward.
            remainingTimeText.text = ((int)(rabbitOutProgress.fillAmount*5)+1).ToString();

        }
        // Four 1 s waits plus 0.9 s end just before the 5 s tween finishes.
        yield return new WaitForSeconds(0.9f);
        rabbitOutTimer.SetActive(false);
        remainingTimeText.text = 5.ToString();
        // A miss is reported only after the whole countdown has run.
        GameManager.LevelManager.CallAnotherRabbit(0);
        GameManager.MenuManager.HUD.LifeCountPanel.OnMiss();
    }

    void Start () {
     
        GameManager.MenuManager.HUD.DistanceWithThiefPanel = this;
    }
    
}
