/*
 * Builds the daily-bonus strip from the card components under two containers, old ones first. It
 * decides from the saved claim time whether the third card, the current day, can be claimed. Cards
 * are numbered relative to the saved index, so the first two show past days. When the bonus is not
 * yet due, a countdown runs: Update subtracts frame time from the remaining seconds, and a
 * coroutine writes them to the third card's label every 0.2 s. When the countdown ends, the card
 * is made claimable.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DailyBonusManager : MonoBehaviour
{
    private List<DailyBonus> dailyBonusses;

    private DateTime prevTime;
    private Text timerText;
    /// <summary>
    /// 1440 minutes is one day between claims.
    /// </summary>
    private int earnInMinutes = 1440;
    private float timeLeft = 5 * 60;
    private float hours, minutes, seconds;
    private bool stop = true;

    private void OnEnable()
    {
        InitializeBonusses();
    }
    public void InitializeBonusses()
    {
        dailyBonusses = new List<DailyBonus>(transform.Find("ScrollMain/ScrollRect/ContentPanel/OldBonusses").GetComponentsInChildren<DailyBonus>(true));
        dailyBonusses.AddRange(transform.Find("ScrollMain/ScrollRect/ContentPanel/NewBonusses").GetComponentsInChildren<DailyBonus>(true));

        // This assumes at least three cards; the countdown label belongs to the current-day card.
        timerText = dailyBonusses[2].transform.Find("DeactiveBonus/RemainingTime").GetComponent<Text>();

        // Checked first: a lapsed streak is reset to day 0 before the cards read the index.
        bool available = CheckBonusSuitability();
        // The index is read after CheckBonusSuitability, which may have reset it to 0.
        CreateButtons(SaveManager.GetBonusIndex(), dailyBonusses.Count);
        ActivateAvailableBonus(available);
    }
    private void CreateButtons(int index, int dailyBonusCount)
    {
        for (int i = 0; i < dailyBonusCount; i++)
        {
            // With an offset of -2 and saved index 3, the cards show days 1, 2, 3, 4..., so card 2
            // is always the saved index.
            dailyBonusses[i].SetBonusDetails(index + i - 2);
        }
        
        // The first two cards are past days, and each is shown as completed only if that day
        // exists: index 1 shows only the second card, and index 0 hides both.
        if(index > 1)
        {
            dailyBonusses[0].SetAsCompleted(true);
            dailyBonusses[1].SetAsCompleted(true);
        } else if(index > 0)
        {
            dailyBonusses[0].SetAsCompleted(false);
            dailyBonusses[1].SetAsCompleted(true);
        } else
        {
            dailyBonusses[0].SetAsCompleted(false);
            dailyBonusses[1].SetAsCompleted(false);
        }
    }
    private void ActivateAvailableBonus(bool condition)
    {
        for (int i = 0; i < dailyBonusses.Count; i++)
        {
            if(i== 2 && condition)
            {
                dailyBonusses[i].GetComponent<Button>().interactable = true;
                dailyBonusses[i].transform.Find("DeactiveBonus/RemainingTime").gameObject.SetActive(false);
                dailyBonusses[i].DimOpacity(1f);
            }
            else
            {

                dailyBonusses[i].GetComponent<Button>().interactable = false;
                if (i == 2)
                {
                    dailyBonusses[i].transform.Find("DeactiveBonus/RemainingTime").gameObject.SetActive(true);
                    // This is the number of seconds until 24 h after the last claim, e.g. a claim
                    // 20 h ago gives 86400 - 72000 = 14400. It relies on prevTime already being
                    // set by CheckBonusSuitability.
                    StartTimer((float)((earnInMinutes*60) - (DateTime.Now - prevTime).TotalSeconds));
                }
                else
                    dailyBonusses[i].transform.Find("DeactiveBonus/RemainingTime").gameObject.SetActive(false);
                dailyBonusses[i].DimOpacity(0.5f);
            }
        }
    }
    public bool CheckBonusSuitability()
    {
        DateTime currentTime = DateTime.Now;
        prevTime = DateTime.FromBinary(SaveManager.GetDateTime());

        // One to two days since the last claim keeps the streak and allows claiming.
        if ((currentTime - prevTime).TotalMinutes >= earnInMinutes)
        {
            if ((currentTime - prevTime).TotalMinutes <= (earnInMinutes * 2))
            {
                return  true;
            }   
        }
        if( (currentTime - prevTime).TotalMinutes > (earnInMinutes * 2))
        {
            // After more than two days the streak restarts: the stored time is moved to exactly
            // one day ago and the index to 0, so day 0 is claimable now.
            currentTime = DateTime.Now - new TimeSpan(0, earnInMinutes, 0);

            SaveManager.SetDateTime(currentTime.ToBinary());
            SaveManager.SetBonusIndex(0);
            return true;
        }
        return false;
    }

    public void StartTimer(float from)
    {
        stop = false;
        timeLeft = from;
        // A direct Update call fills hours, minutes and seconds before the coroutine's first label
        // write.
        Update();
        StartCoroutine(UpdateCoroutine());
    }

    void Update()
    {
        if (stop)
        {
            return;
        }

        timeLeft -= Time.deltaTime;
        // For example, timeLeft 3725 gives 1 h, 2 min and 5 s.
        hours = Mathf.Floor(timeLeft / 3600);
        minutes = Mathf.Floor((timeLeft % 3600) / 60);
        seconds = timeLeft % 60;

        if (hours < 0 && minutes < 0 && seconds < 0)
        {
            stop = true;
            timerText.gameObject.SetActive(false);
            ActivateAvailableBonus(true);
        }
    }

    IEnumerator UpdateCoroutine()
    {
        while (!stop)
        {
            timerText.text = string.Format("{0:00}:{1:00}:{2:00}", hours, minutes, seconds);
            yield return new WaitForSeconds(0.2f);
        }
    }
}
