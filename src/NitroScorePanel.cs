/*
 * Shows a running nitro-time counter on a panel that slides in, then shows the final value and
 * slides back. ActivateNitroScorePanel moves the panel left. Once it arrives, it starts the Timer
 * and a coroutine that rewrites the text every 0.1 seconds while nitroScoreActive is true.
 * GetNitroScoreDuration reads and resets the Timer that Start creates and Update advances. It then
 * clears the flag to end that loop, tints the result green and chains tweens that return the panel
 * and restore its color.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using SimpleTween;

/// <summary>
/// Displays how long the nitro has been used.
/// </summary>
public class NitroScorePanel : MonoBehaviour
{
    private RectTransform nitroScoreRect;
    private Vector2 nitroScorePanelLoc;
    private Text nitroScoreText;
    private Color32 nitroScorePrevColor;
    /// <summary>
    /// Serves as the loop condition of the refresh coroutine and marks that a slide-in has begun
    /// but no duration has been collected yet.
    /// </summary>
    private bool nitroScoreActive;

    private Tween nitroScoreTween, nitroScoreReturnTween;
    private Timer timer;

    public bool NitroScoreActive
    {
        get
        {
            return nitroScoreActive;
        }

        set
        {
            nitroScoreActive = value;
        }
    }

    private void Awake()
    {
        nitroScoreText = transform.Find("NitroText").GetComponent<Text>();
        nitroScoreRect = GetComponent<RectTransform>();
        // Home position; both slide targets are computed from it, so it is read here before any
        // tween moves the panel.
        nitroScorePanelLoc = nitroScoreRect.anchoredPosition;
        nitroScorePrevColor = nitroScoreText.color;
        nitroScoreActive = false;
    }

    private void OnEnable()
    {
        // Deactivating the object stops its coroutines, so a panel re-enabled while still counting
        // needs its refresh loop restarted here.
        if (nitroScoreActive)
        {
            StartCoroutine(UpdateNitroScoreTimer());
        }
    }

    /// <summary>
    /// Play an animation when called.
    /// </summary>
    public void ActivateNitroScorePanel()
    {
        // A previous show or hide may still be animating; removing its tweens stops them fighting
        // over anchoredPosition, and the green result color goes back to the original.
        if (nitroScoreTween != null)
        {
            SimpleTweener.RemoveTween(nitroScoreTween);

            if (nitroScoreReturnTween != null)
            {
                SimpleTweener.RemoveTween(nitroScoreReturnTween);
            }

            nitroScoreText.color = nitroScorePrevColor;
        }

        nitroScoreActive = true;

        nitroScoreTween = SimpleTweener.AddTween(() => nitroScoreRect.anchoredPosition,
            x => nitroScoreRect.anchoredPosition = x, new Vector2(nitroScorePanelLoc.x - nitroScoreMovement, nitroScorePanelLoc.y), 0.5f)
            .Ease(Easing.EaseIn).OnCompleted(() =>
            {
                if (gameObject.activeInHierarchy)
                {
                    // The timer starts only once the slide-in finishes, so the half second of
                    // animation is not counted.
                    timer.StartTimer();

                    StartCoroutine(UpdateNitroScoreTimer());
                }
            });
    }

    /// <summary>
    /// Update the displayed nitro time.
    /// </summary>  
    IEnumerator UpdateNitroScoreTimer()
    {
        while (nitroScoreActive)
        {
            // F1 keeps one decimal, so 3.46 shows as "3.5".
            nitroScoreText.text = string.Format("{0:F1}", timer.TotalTime);
            yield return new WaitForSeconds(0.1f);
        }
    }

    /// <summary>
    /// Stop the timer, play the closing animation and return the measured duration.
    /// </summary>
    public float GetNitroScoreDuration()
    {
        timer.FinishTimer();
        float value = timer.TotalTime;
        // Reset after reading so the next activation counts from zero.
        timer.ResetTotalTime();

        if (nitroScoreActive)
        {
            nitroScoreActive = false;
            nitroScoreText.text = string.Format("{0:F1}", value);
            nitroScoreText.color = Color.green;
            // Targets the same shifted spot the slide-in used, so when the panel is already there
            // this tween holds the green result for one second before the return tween.
            nitroScoreTween = SimpleTweener.AddTween(() => nitroScoreRect.anchoredPosition, x => nitroScoreRect.anchoredPosition = x, new Vector2(nitroScorePanelLoc.x - nitroScoreMovement, nitroScorePanelLoc.y), 1)
                .OnCompleted(() =>
                {
                    if (gameObject.activeSelf)
                    {
                        nitroScoreReturnTween = SimpleTweener.AddTween(() => nitroScoreRect.anchoredPosition, x => nitroScoreRect.anchoredPosition = x, new Vector2(nitroScorePanelLoc.x, nitroScorePanelLoc.y), 1)
                            .Ease(Easing.EaseOut).OnCompleted(() =>
                            {
                                if (gameObject.activeSelf)
                                {
                                    nitroScoreText.color = nitroScorePrevColor;
                                }
                            });
                    }
                });
        }
        return value;
    }

    private void Start()
    {
        GameManager.MenuManager.HUD.NitroScorePanel = this;
        timer = new Timer();
    }

    private void Update()
    {
        timer.Update();
    }

    public int nitroScoreMovement = 270;
}
