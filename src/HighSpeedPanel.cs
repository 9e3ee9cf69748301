using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// Times a high-speed streak like WrongWayPanel does a wrong-way one: slides in, counts, and hands
/// back the streak's length in green before sliding home. Child: HighSpeedText (Text).
/// </summary>
public class HighSpeedPanel : MonoBehaviour {

    SimpleTween.Tween highSpeedTween;
    SimpleTween.Tween highSpeedReturnTween;
    RectTransform highSpeedRect;

    Vector2 highSpeedPanelLoc;

    Text highSpeedText;
    Color32 highSpeedPrevColor;

    /// <summary>
    /// The distance the panel slides left from its home anchored X when shown.
    /// </summary>
    public int highSpeedMovement = 270;

    bool highSpeedActive;
    Timer highSpeedTimer;

    public bool HighSpeedActive
    {
        get { return highSpeedActive; }
        set { highSpeedActive = value; }
    }

    void Awake () {
        highSpeedText = transform.Find("HighSpeedText").GetComponent<Text>();
        highSpeedRect = transform.GetComponent<RectTransform>();
        highSpeedPanelLoc = highSpeedRect.anchoredPosition;
        highSpeedPrevColor = highSpeedText.color;
        highSpeedActive = false;
    }

    private void OnEnable()
    {
        // Coroutines stop with the object, so the text refresh resumes here.
        if (highSpeedActive)
        {
            StartCoroutine(UpdateHighSpeedTimer());
        }
    }

    void Start () {
        GameManager.MenuManager.HUD.HighSpeedPanel = this;
        highSpeedTimer = new Timer();
    }

    private void Update()
    {
        highSpeedTimer.Update();
    }

    public void ActivateHighSpeedPanel()
    {
        // A running slide is dropped and the colour restored before the new streak.
        if (highSpeedTween != null)
        {
            SimpleTween.SimpleTweener.RemoveTween(highSpeedTween);
            if (highSpeedReturnTween != null)
            {
                SimpleTween.SimpleTweener.RemoveTween(highSpeedReturnTween);
            }
            highSpeedText.color = highSpeedPrevColor;
        }

        highSpeedActive = true;

        // Timing starts when the 0.5 s slide out completes.
        highSpeedTween = SimpleTween.SimpleTweener.AddTween<Vector2>(() => { return highSpeedRect.anchoredPosition; },
                        (x) => { highSpeedRect.anchoredPosition = x; }, new Vector2(highSpeedPanelLoc.x - highSpeedMovement, highSpeedPanelLoc.y), 0.5f).
                        Ease(SimpleTween.Easing.EaseIn).OnCompleted(() => {
                            if (gameObject.activeInHierarchy)
                            {
                                highSpeedTimer.StartTimer();
                                StartCoroutine(UpdateHighSpeedTimer());
                            }
                        });
    }

    IEnumerator UpdateHighSpeedTimer()
    {
        while (highSpeedActive)
        {
            highSpeedText.text = string.Format("{0:F1}", highSpeedTimer.TotalTime);
            yield return new WaitForSeconds(0.1f);
        }
    }

    /// <summary>
    /// Ends the streak and returns its length.
    /// </summary>
    public float GetHighSpeedDuration()
    {
        highSpeedTimer.FinishTimer();
        float hsDuration = highSpeedTimer.TotalTime;
        highSpeedTimer.ResetTotalTime();
        highSpeedActive = false;

        highSpeedText.text = string.Format("{0:F1}", hsDuration);
        highSpeedText.color = Color.green;

        // Holds the green result for 1 s at the slid-out spot, then eases home.
        SimpleTween.SimpleTweener.RemoveTween(highSpeedTween);
        highSpeedTween = SimpleTween.SimpleTweener.AddTween<Vector2>(() => { return highSpeedRect.anchoredPosition; }, (x) => { highSpeedRect.anchoredPosition = x; },
            new Vector2(highSpeedPanelLoc.x - highSpeedMovement, highSpeedPanelLoc.y), 1f).OnCompleted(() => {
                if (gameObject.activeInHierarchy)
                {
                    highSpeedReturnTween = SimpleTween.SimpleTweener.AddTween<Vector2>(() => { return highSpeedRect.anchoredPosition; }, (x) => { highSpeedRect.anchoredPosition = x; },
                        new Vector2(highSpeedPanelLoc.x, highSpeedPanelLoc.y), 1f).Ease(SimpleTween.Easing.EaseOut).OnCompleted(() =>
                        {
                            if (gameObject.activeInHierarchy)
                            {
                                highSpeedText.color = highSpeedPrevColor;
                            }
                        });
                }
            });

        return hsDuration;
    }
}
