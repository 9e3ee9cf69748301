/*
 * Slides a wrong-way HUD panel in and counts how long the player drives the wrong way.
 * ActivateWrongWayPanel cancels running tweens, shifts the panel by wrongWayMovement over 0.5 s,
 * then starts the Timer and a coroutine that writes its value to the text every 0.1 s while
 * wrongWayActive holds. GetWrongWayDuration stops and clears the timer, shows the final time in
 * green, tweens back to the shifted spot over 1 s and then returns home and restores the color.
 * Start registers the panel with the HUD and creates the timer, which Update advances each frame.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class WrongWayPanel : MonoBehaviour {
   
    SimpleTween.Tween wrongWayTween;
    SimpleTween.Tween wrongWayReturnTween;
    RectTransform wrongWayRect;

    Vector2 wrongWayPanelLoc;

    Text wrongWayText;
    Color32 wrongWayPrevColor;

    /// <summary>
    /// Offset in anchored-position units: with the panel at x = 100 the shown position is x = -170.
    /// </summary>
    public int wrongWayMovement = 270;

    bool wrongWayActive;
    Timer wrongWayTimer;

    //Getter Setters
    public bool WrongWayActive
    {
        set
        {
            wrongWayActive = value;
        }

        get
        {
            return wrongWayActive;
        }
    }


	void Awake () {
        wrongWayText = transform.Find("WrongWayText").GetComponent<Text>();

        wrongWayRect = transform.GetComponent<RectTransform>();
        // The home position is cached once, so every tween offsets from and returns to it even
        // after an interrupted slide.
        wrongWayPanelLoc = wrongWayRect.anchoredPosition;
        wrongWayPrevColor = wrongWayText.color;
        wrongWayActive = false;
    }

    private void OnEnable()
    {
        // Coroutines stop when the object is disabled; this restarts the text updates if wrong-way
        // is still active.
        if(wrongWayActive)
        {
            StartCoroutine(UpdateWrongWayTimer());
        }
    }

    // Use this for initialization
    void Start () {
        GameManager.MenuManager.HUD.WrongWayPanel = this;
        wrongWayTimer = new Timer();
    }

    private void Update()
    {
        // Timer.Update adds nothing while stopped, so time only counts between StartTimer and
        // FinishTimer.
        wrongWayTimer.Update();
    }

    public void ActivateWrongWayPanel()
    {

        //If wrong way is already active remove it and reset
        if(wrongWayTween != null)
        {
            SimpleTween.SimpleTweener.RemoveTween(wrongWayTween);

            if (wrongWayReturnTween != null)
            {
                SimpleTween.SimpleTweener.RemoveTween(wrongWayReturnTween);
            }

            // An interrupted return tween may have left the text green.
            wrongWayText.color = wrongWayPrevColor;
        }

        //Start wrong way time
        wrongWayActive = true;

        wrongWayTween = SimpleTween.SimpleTweener.AddTween<Vector2>(() => { return wrongWayRect.anchoredPosition; },
                        (x) => { wrongWayRect.anchoredPosition = x; }, new Vector2(wrongWayPanelLoc.x - wrongWayMovement, wrongWayPanelLoc.y),0.5f).
                        Ease(SimpleTween.Easing.EaseIn).OnCompleted(()=> {

                            //Start timer
                            if (gameObject.activeInHierarchy)
                            {
                                // Starting a coroutine on an inactive object fails, so timing
                                // starts only when the panel is in the active hierarchy.
                                wrongWayTimer.StartTimer();
                                StartCoroutine(UpdateWrongWayTimer());
                            }
                            
                        });

        
    }

    //UpdateWrongWayTimer
    IEnumerator UpdateWrongWayTimer()
    {
        while(wrongWayActive)
        {
            // F1 gives one decimal, e.g. 3.46 s shows as 3.5.
            wrongWayText.text = string.Format("{0:F1}", wrongWayTimer.TotalTime);
            yield return new WaitForSeconds(0.1f);
        }
    }

    //Get wrong way duration
    public float GetWrongWayDuration()
    {
        //Stop timer
        wrongWayTimer.FinishTimer();

        //Get duration
        float wwDuration = wrongWayTimer.TotalTime;

        //Reset time
        wrongWayTimer.ResetTotalTime();

        //Deactivate wrong way
        wrongWayActive = false;

        //Update text
        wrongWayText.text = string.Format("{0:F1}", wwDuration);

        //Change color
        wrongWayText.color = Color.green;

        //Move panel
        SimpleTween.SimpleTweener.RemoveTween(wrongWayTween);
        wrongWayTween = SimpleTween.SimpleTweener.AddTween<Vector2>(() => { return wrongWayRect.anchoredPosition; }, (x) => { wrongWayRect.anchoredPosition = x; },
            new Vector2(wrongWayPanelLoc.x - wrongWayMovement, wrongWayPanelLoc.y), 1f).OnCompleted(()=> {

                if (gameObject.activeInHierarchy)
                {
                    wrongWayReturnTween = SimpleTween.SimpleTweener.AddTween<Vector2>(() => { return wrongWayRect.anchoredPosition; }, (x) => { wrongWayRect.anchoredPosition = x; },
                        new Vector2(wrongWayPanelLoc.x, wrongWayPanelLoc.y), 1f).Ease(SimpleTween.Easing.EaseOut).OnCompleted(() =>
                        {
                            if (gameObject.activeInHierarchy)
                            {
                                wrongWayText.color = wrongWayPrevColor;
                            }
                        });
                }
                
            });

        //Return total time
        return wwDuration;
    }
}
