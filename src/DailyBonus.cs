/*
 * One card in the daily-bonus strip. The manager assigns it a day, and the card derives its coin
 * reward and labels from that day. Claiming saves the current time, moves the stored day index one
 * past this card, pays the coins and schedules a reminder. It then dims the card and asks the
 * parent manager to rebuild every card.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class DailyBonus : MonoBehaviour
{
    private int dayId = 0;
    private int dayReward = 500;
    private Transform deactiveTransform;

    public void SetBonusDetails(int dayId)
    {
        this.dayId = dayId;
        // The reward doubles from 500 each day and is capped at 8000 from day 5: day 0 gives 500,
        // day 2 gives 2000, day 4 gives 8000. The cast happens before the multiply, so negative
        // ids (-1, -2) give 0.
        dayReward = (dayId >= 5) ? 8000 : (int)Mathf.Pow(2, dayId) * 500;
        SetVisuals();
    }
    private void SetVisuals()
    {
        deactiveTransform = transform.Find("DeactiveBonus");
        // The displayed day is one-based, so id 0 shows as day 1.
        deactiveTransform.Find("DayNumber").GetComponent<Text>().text = I2.Loc.ScriptLocalization.Get("Day") + " " + (dayId + 1);
        deactiveTransform.Find("ImageAndCoinText/TextAndCoinIcon/CoinValueText").GetComponent<Text>().text = dayReward.ToString();
    }
    public void SetAsCompleted(bool condition)
    {
        gameObject.SetActive(condition);
        transform.Find("CheckImage").gameObject.SetActive(condition);
    }
    public void ClaimBonus()
    {
        SaveManager.SetDateTime(DateTime.Now.ToBinary());
        // The next rebuild numbers its cards from this stored index, so the strip shifts one day
        // forward.
        SaveManager.SetBonusIndex(dayId + 1);
        SaveManager.AddCoins(dayReward);
        GarnorexNotifications.PushNotification("Your Daily Bonus is Ready", 30);

        if (GarnorexAnalytics.Instance.LogEarnVirtualCurrency != null)
            GarnorexAnalytics.Instance.LogEarnVirtualCurrency("Daily Bonus", string.Format("Day{0:D2}", dayId), "Coins", dayReward);

        GetComponent<Button>().interactable = false;
        DimOpacity(0.5f);

        // The parent rebuild runs after the save calls, so it reads the new time and index.
        GetComponentInParent<DailyBonusManager>().InitializeBonusses();
        GameManager.instance.OnBonusTaken(0);
    }
    public void ActivateDeactivateTimeText(bool condition)
    {
        transform.Find("RemainingTime").gameObject.SetActive(condition);
    }
    public void DimOpacity(float opacity)
    {
        deactiveTransform.GetComponent<OpacitySetter>().SetOpacity(opacity);
    }
}
