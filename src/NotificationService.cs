/*
 * Keeps a badge counting unclaimed bonuses. Start counts a suitable daily bonus plus each
 * available saved bonus other than "RateUs". Each OnBonusTaken event then lowers the count and
 * hides the badge at zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class NotificationService : MonoBehaviour
{
    private DailyBonusManager dailyBonusManager;

    private int notificationCount;

    private Text notificationCountText;


    private void Start()
    {
        // Setting the event to null first drops any handlers already attached, so only this one is
        // left.
        GameManager.instance.OnBonusTaken = null;
        GameManager.instance.OnBonusTaken += DecreaseNotificationCount;


        notificationCount = 0;
        dailyBonusManager = GameManager.MenuManager.MenuSystem.DailyBonusMenu.GetComponent<DailyBonusManager>();

        notificationCountText = GetComponentInChildren<Text>();

        SetNotificationCount();
    }

    private void DecreaseNotificationCount(int count)
    {
        notificationCount--;

        if (notificationCountText == null)
        {
            notificationCountText = GetComponentInChildren<Text>();
        }

        notificationCountText.text = notificationCount.ToString();

        if (notificationCount == 0)
        {
            // Text and background image are hidden together so no empty badge remains.
            notificationCountText.enabled = false;
            GetComponent<Image>().enabled = false;
        }
    }

    private void SetNotificationCount()
    {
        if (dailyBonusManager.CheckBonusSuitability())
        {
            notificationCount++;
        }

        // Example: a suitable daily bonus and two available bonuses besides RateUs give a count of
        // 3 and a visible badge.
        foreach (string bonus in SaveManager.AvailableBonusses)
        {
            if (SaveManager.GetBonusAvailability(bonus) && !bonus.Equals("RateUs"))
            {
                notificationCount++;
            }
        }

        if (notificationCount > 0)
        {
            notificationCountText.enabled = true;
            GetComponent<Image>().enabled = true;
        }
        else
        {
            notificationCountText.enabled = false;
            GetComponent<Image>().enabled = false;
        }

        notificationCountText.text = notificationCount.ToString();
    }

}
