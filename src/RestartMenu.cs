/*
 * Builds the end-of-run results screen. When shown inbound, it reads the finished run's totals
 * from the game and score managers, turns them into coins and experience, saves records and
 * lifetime totals, and counts each figure up on screen with tweens. When the final coin tween
 * completes, it plays the coin animation, shows an interstitial ad at a rate taken from JSON data,
 * and reveals the bottom menu. In time attack, the star rating drops in one star at a time, each
 * tween starting when the previous one completes. A rewarded video can add the run's coins a
 * second time.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class RestartMenu : MenuScreen
{
    Transform scoreDetailArea;
    Transform scoreArea;
    Text distanceText;
    Text distanceCoinText;
    Text highSpeedText;
    Text highSpeedCoinText;
    Text nitroText;
    Text nitroCoinText;
    Text wrongWayText;
    Text wrongWayCoinText;
    Text closeCallText;
    Text closeCallCoinText;
    Text experienceText;
    StarClass[] starArray;
    Text scoreText;
    Text bestScoreText;
    Text coinText;
    Transform newTextField;
    Scene currentScene;
    int coinValue;
    GameObject bottomMenu;
    /// <summary>
    /// Kept from Show so that StarAnimation, called after base.Show, rates this run's score.
    /// </summary>
    private float score;
    GameObject doubleCoinsButton;
    GameObject doubleCoinsCompleted;
    Text levelNameText;

    /// <summary>
    /// Multiplier on the normal interstitial rate for runs of 2000 distance or more; the default of
    /// 1 leaves the rate unchanged.
    /// </summary>
    private float repairEffectOnAdRate= 1f;
    /// <summary>
    /// These two defaults are overwritten in Awake by ChangeInterstitialRatings, so they only hold
    /// if the data converter keeps them.
    /// </summary>
    private int normalInterstitialRate = 92;
    private int timeAttackInterstitialRate = 70;

    protected override void Awake()
    {
        base.Awake();
        // Each lookup depends on the exact child path in the hierarchy, so renaming or moving a
        // child makes that line fail when the screen wakes.
        bottomMenu = transform.FindChild("BottomMenu").gameObject;
        distanceText = transform.FindChild("ScoreDetailArea/Distance/Distance/DistanceText").GetComponent<Text>();
        distanceCoinText = transform.FindChild("ScoreDetailArea/Distance/DistanceCoin/CoinText").GetComponent<Text>();
        highSpeedText = transform.FindChild("ScoreDetailArea/HighSpeed/HighSpeed/HighSpeedText").GetComponent<Text>();
        highSpeedCoinText = transform.FindChild("ScoreDetailArea/HighSpeed/HighSpeedCoin/CoinText").GetComponent<Text>();
        nitroText = transform.FindChild("ScoreDetailArea/NitroBonus/NitroBonus/NitroBonusText").GetComponent<Text>();
        nitroCoinText = transform.FindChild("ScoreDetailArea/NitroBonus/NitroBonusCoin/CoinText").GetComponent<Text>();
        wrongWayText = transform.FindChild("ScoreDetailArea/WrongWay/WrongWay/WrongWayText").GetComponent<Text>();
        wrongWayCoinText = transform.FindChild("ScoreDetailArea/WrongWay/WrongWayCoin/CoinText").GetComponent<Text>();
        closeCallText = transform.FindChild("ScoreDetailArea/CloseCall/CloseCall/CloseCallText").GetComponent<Text>();
        closeCallCoinText = transform.FindChild("ScoreDetailArea/CloseCall/CloseCallCoin/CoinText").GetComponent<Text>();
        doubleCoinsButton = transform.FindChild("Money/DoubleCoin/WatchVideoButton").gameObject;
        doubleCoinsCompleted = transform.FindChild("Money/DoubleCoin/VideoCompleted").gameObject;

        scoreText = transform.FindChild("ScoreArea/ScoreField/ScoreText").GetComponent<Text>();
        coinText = transform.FindChild("Money/EarnedCoins/CoinText").GetComponent<Text>();
        bestScoreText = transform.FindChild("ScoreArea/BestScore/BestScoreText").GetComponent<Text>();
        // The star field's own children are collected in hierarchy order, and StarAnimation
        // indexes them 0 to 4 in that order.
        starArray = transform.FindChild("ScoreArea/StarField").GetComponentsInChildren<StarClass>();
        // Hides the whole star field until StarAnimation enables it, so modes other than time
        // attack never show stars. This needs at least one StarClass child.
        starArray[0].transform.parent.gameObject.SetActive(false);
        newTextField = transform.FindChild("NewTextField");
        levelNameText = transform.Find("LevelNameArea/LevelNameText").GetComponent<Text>();
        experienceText = transform.FindChild("ExperienceGained/ExpGainedText").GetComponent<Text>();
        coinValue = 0;

        currentScene = SceneManager.GetActiveScene();
        newTextField.gameObject.SetActive(false);

        // Subscribing keeps the ad rates in step with later data changes, and the direct call
        // applies the current data before the first Show.
        GarnorexJSONReader.Instance.OnJSONDataChange += ChangeInterstitialRatings;
        ChangeInterstitialRatings(true);
    }

    private void ChangeVisualsToTimeAttack()
    {
        transform.Find("TimeAttackRestartPanel").gameObject.SetActive(true);
    }

    /// <summary>
    /// The tally, saving and tweens run only for the inbound transition; base.Show runs for both
    /// directions.
    /// </summary>
    public override void Show(float fade, TransitionDirection direction, SimpleTween.Callback callback)
    {
        GarnorexAds.ShowBannerAd();
        
        levelNameText.text = GameManager.LevelName;
        if (direction == TransitionDirection.In)
        {
            // Counted once per inbound show, so showing the screen twice for one run counts twice.
            SaveManager.IncreaseLevelEndCount();
            float oldHighestScore = 0;
            score = GameManager.ScoreManager.TotalScore;
            float distance = GameManager.LevelManager.TotalDistance;
            int closeCall = GameManager.ScoreManager.CloseCallScore;
            float high = GameManager.ScoreManager.HighSpeedDuration;
            float nit = GameManager.ScoreManager.NitroDuration;
            float wrong = GameManager.ScoreManager.WrongWayDuration;
            // Each coin source rounds up on its own before summing. For example, closeCall 12,
            // distance 3010, high 2.5, wrong 0 and nit 1.5 give 3 + 196 + 38 + 0 + 45 = 282 coins.
            int closeCallCoin = Mathf.CeilToInt(closeCall*0.2f);
            int distanceCoin = Mathf.CeilToInt(distance*0.065f);
            int highSpeedCoin = Mathf.CeilToInt(high*15);
            int wrongWayCoin = Mathf.CeilToInt(wrong * 14);
            int nitroCoin = Mathf.CeilToInt(nit*30);
            coinValue = closeCallCoin + distanceCoin + highSpeedCoin + wrongWayCoin + nitroCoin;

            // With the example above, exp = 282 × 0.03 + 0.3 × 196 ≈ 67.26. The text shows the
            // truncated 67, while the full float is added to the experience holder.
            float exp = (coinValue * 0.03f) + (0.3f * distanceCoin);
            experienceText.text = ((int)exp).ToString();
            GameManager.instance.ExperienceHolder.AddExperiencePoints(exp);
            TopMenuManager.Instance.ChangeExperiencePercentage();

            // Time attack hides both the offer and its completed marker, so no doubling is
            // available there.
            if (GameManager.gameMode == GameManager.GameMode.TimeAttack)
            {
                doubleCoinsButton.SetActive(false);
                doubleCoinsCompleted.SetActive(false);
            }

            // The null check skips logging when no handler is assigned to the analytics delegate.
            if (GarnorexAnalytics.Instance.LogEarnVirtualCurrencyFromLevel != null)
                GarnorexAnalytics.Instance.LogEarnVirtualCurrencyFromLevel("End Of The Level", GameManager.LevelName, GameManager.gameMode.ToString(), "Vehicle" + GameManager.GetCarIndex().ToString("D2"), "Coins", coinValue);

            // The stored best score is read before SetHighestScore may overwrite it, so it stays the
            // previous record to compare against.
            oldHighestScore = SaveManager.GetGameModeScore(GameManager.gameMode.ToString());
            // Coins are banked at once without animation; the visible coin animation is deferred
            // to the total-coin tween's completion.
            SaveManager.AddCoinsWithoutAnimation(coinValue);

            // The per-level best distance is stored rounded up to a whole number and only replaced
            // when this run is farther.
            if (distance > SaveManager.GetTotalDistance(GameManager.LevelName))
            {
                SaveManager.SetTotalDistance(GameManager.LevelName, Mathf.CeilToInt(distance));
            }
            
            SetHighestScore(score, oldHighestScore);

            // Raw distance is scaled by the unit multiplier and divided by 1000, then shown with
            // one decimal and the HUD's unit suffix.
            distanceText.text = ((distance * GameManager.instance.DistanceUnitMult) / 1000f).ToString("F1") + " " + GameManager.MenuManager.HUD.GetRecordText();
            // The custom format "0,0" adds group separators and forces at least two digits: 1234
            // shows as "1,234" and 5 as "05".
            scoreText.text = string.Format("{0:0,0}", Mathf.CeilToInt(score));
            SaveManager.SaveTotalHighSpeedTime(SaveManager.GetTotalHighSpeedTime() + high);
            SaveManager.SaveTotalOpposingLaneTime(SaveManager.GetTotalOpposingLaneTime() + wrong);
            SaveManager.SaveTotalNitroTime(SaveManager.GetTotalNitroTime() + nit);
            // The lifetime total is kept in thousands of distance units, unlike the per-level
            // best, which is kept in raw units.
            SaveManager.SaveTotalDistance(SaveManager.GetTotalDistance() + (distance / 1000f));

            closeCallText.text = closeCall.ToString() + " " + I2.Loc.ScriptLocalization.Get("Pts");
            highSpeedText.text = high.ToString("F1") + " " + I2.Loc.ScriptLocalization.Get("Sec");
            wrongWayText.text = wrong.ToString("F1") + " " + I2.Loc.ScriptLocalization.Get("Sec");
            nitroText.text = nit.ToString("F1") + " " + I2.Loc.ScriptLocalization.Get("Sec");
           

            // Each row counts up from 0 to its coin amount over 0.5 seconds after a 0.1 second
            // delay. The completion handler then writes the final value in the same grouped format
            // as the other totals.
            SimpleTween.SimpleTweener.AddTween(
                () => 0,
                x => distanceCoinText.text = x.ToString(),
                distanceCoin,
                0.5f
            ).Delay(0.1f).OnCompleted(() =>
            {
                distanceCoinText.text = string.Format("{0:0,0}", distanceCoin);
            });

            SimpleTween.SimpleTweener.AddTween(
                () => 0,
                x => highSpeedCoinText.text = x.ToString(),
                highSpeedCoin,
                0.5f
            ).Delay(0.1f).OnCompleted(() =>
            {
                highSpeedCoinText.text = string.Format("{0:0,0}", highSpeedCoin);
            });


            SimpleTween.SimpleTweener.AddTween(
                () => 0,
                x => closeCallCoinText.text = x.ToString(),
                closeCallCoin,
                0.5f
            ).Delay(0.1f).OnCompleted(() =>
            {
                closeCallCoinText.text = string.Format("{0:0,0}", closeCallCoin);
            });


            SimpleTween.SimpleTweener.AddTween(
                () => 0,
                x => nitroCoinText.text = x.ToString(),
                nitroCoin,
                0.5f
            ).Delay(0.1f).OnCompleted(() =>
            {
                nitroCoinText.text = string.Format("{0:0,0}", nitroCoin);
            });

            // The wrong-way row is switched on only in two-way mode, and only then does its coin
            // figure count up.
            if (GameManager.gameMode == GameManager.GameMode.TwoWay)
            {
                transform.Find("ScoreDetailArea/WrongWay").gameObject.SetActive(true);
                SimpleTween.SimpleTweener.AddTween(
                    () => 0,
                    x => wrongWayCoinText.text = x.ToString(),
                    wrongWayCoin,
                    0.5f
                ).Delay(0.1f);
            }
            

            // The total coin tween waits 0.5 seconds, so it starts after the per-row counts have
            // begun, and it rounds each step up to a whole number.
            SimpleTween.SimpleTweener.AddTween(
                () => 0,
                x => coinText.text = (Mathf.CeilToInt(x)).ToString(),
                coinValue,
                0.5f
            ).Delay(0.5f).OnCompleted(() =>
            {
                coinText.text = string.Format("{0:0,0}", coinValue);
                // Everything in this handler waits for the count to finish, so the ad and the
                // bottom menu buttons appear only after the total is shown.
                SaveManager.PlayCoinAnimationAndSetText();
                if (GameManager.gameMode == GameManager.GameMode.TimeAttack)
                {
                    GarnorexAds.ShowInterstitialAd(timeAttackInterstitialRate);
                }
                else
                {
                    // Short runs get a reduced chance. With a rate of 92, a run under 2000 passes
                    // (int)(92 × 0.55) = 50, while a longer run passes 92 × repairEffectOnAdRate.
                    if (GameManager.LevelManager.TotalDistance < 2000f)
                        GarnorexAds.ShowInterstitialAd((int)(normalInterstitialRate*0.55f));
                    else
                        GarnorexAds.ShowInterstitialAd((int)(normalInterstitialRate * repairEffectOnAdRate));
                }
                bottomMenu.SetActive(true);
            });

            SoundManagerWwise.PlayCoinWithTime(1f);
        }
        base.Show(fade, direction, callback);

        // Stars are started after base.Show so that the star field animates as part of the screen
        // being shown.
        if (direction == TransitionDirection.In && GameManager.gameMode == GameManager.GameMode.TimeAttack)
        {
            StarAnimation(score);
        }
    }

    /// <summary>
    /// Copies both interstitial percentages from the parsed JSON data; the rates are read at the
    /// moment an ad is requested.
    /// </summary>
    private void ChangeInterstitialRatings(bool condition)
    {
        normalInterstitialRate = GarnorexJSONReader.Instance.GarnorexDataConverter.NormalInterstitialPercentage;
        timeAttackInterstitialRate = GarnorexJSONReader.Instance.GarnorexDataConverter.TimeAttackInterstitialPercentage;
    }

    /// <summary>
    /// Drops between one and five stars according to score, then hides the rest. Each star starts
    /// 500 units above its resting spot and is offset sideways by (i − 2) × 100, so star 0 starts
    /// 200 to the left and star 4 starts 200 to the right.
    /// </summary>
    void StarAnimation(float score)
    {
        int starCount = 0;

        // Thresholds are upper bounds: 1999 earns one star, 2000 earns two, and 5000 earns three.
        // There is always at least one star.
        if (score < 2000)
        {
            starCount = 1;
        }
        else if (score < 4000)
        {
            starCount = 2;
        }
        else if (score < 6000)
        {
            starCount = 3;
        }
        else if (score < 10000)
        {
            starCount = 4;
        }
        else
        {
            starCount = 5;
        }

        // The parent was hidden in Awake; enabling it here makes the stars visible for the drop.
        starArray[0].transform.parent.gameObject.SetActive(true);

        for (int i = 0; i < starArray.Length; i++)
        {
            if (i < starCount)
            {
                starArray[i].StarRectTransform.anchoredPosition = new Vector2(starArray[i].starLoc.x + ((i - 2) * 100), starArray[i].starLoc.y + 500);
            }
            else
            {
                starArray[i].StarRectTransform.gameObject.SetActive(false);
            }
        }

        // Each star's tween is created inside the previous star's completion handler. The stars
        // therefore land one after another, 0.5 seconds apart, each with a hit sound when it
        // lands.
        if (starCount >= 1)
        {
            SimpleTween.SimpleTweener.AddTween(
            () => starArray[0].StarRectTransform.anchoredPosition,
            x => starArray[0].StarRectTransform.anchoredPosition = x,
            new Vector2(starArray[0].starLoc.x, starArray[0].starLoc.y),
            0.5f
            ).Ease(SimpleTween.Easing.EaseIn).OnCompleted(() =>
            {
                //play sound
                SoundManagerWwise.instance.PlayEvent(SoundManagerWwise.star_hit);

                if (starCount >= 2)
                {

                    SimpleTween.SimpleTweener.AddTween(
                        () => starArray[1].StarRectTransform.anchoredPosition,
                        x => starArray[1].StarRectTransform.anchoredPosition = x,
                        new Vector2(starArray[1].starLoc.x, starArray[1].starLoc.y),
                        0.5f
                        ).Ease(SimpleTween.Easing.EaseIn).OnCompleted(() =>
                        {
                        
                            SoundManagerWwise.instance.PlayEvent(SoundManagerWwise.star_hit);

                            if (starCount >= 3)
                            {
                                SimpleTween.SimpleTweener.AddTween(
                                () => starArray[2].StarRectTransform.anchoredPosition,
                                x => starArray[2].StarRectTransform.anchoredPosition = x,
                                new Vector2(starArray[2].starLoc.x, starArray[2].starLoc.y),
                                0.5f
                                ).Ease(SimpleTween.Easing.EaseIn).OnCompleted(() =>
                                {

                                    SoundManagerWwise.instance.PlayEvent(SoundManagerWwise.star_hit);

                                    if (starCount >= 4)
                                    {
                                        SimpleTween.SimpleTweener.AddTween(
                                        () => starArray[3].StarRectTransform.anchoredPosition,
                                        x => starArray[3].StarRectTransform.anchoredPosition = x,
                                        new Vector2(starArray[3].starLoc.x, starArray[3].starLoc.y),
                                        0.5f
                                        ).Ease(SimpleTween.Easing.EaseIn).OnCompleted(() =>
                                        {

                                            SoundManagerWwise.instance.PlayEvent(SoundManagerWwise.star_hit);

                                            if (starCount >= 5)
                                            {
                                                // The fifth star plays the hit sound when its tween
                                                // starts and again when it lands.
                                                SoundManagerWwise.instance.PlayEvent(SoundManagerWwise.star_hit);
                                                
                                                SimpleTween.SimpleTweener.AddTween(
                                                    () => starArray[4].StarRectTransform.anchoredPosition,
                                                    x => starArray[4].StarRectTransform.anchoredPosition = x,
                                                    new Vector2(starArray[4].starLoc.x, starArray[4].starLoc.y),
                                                    0.5f
                                                ).Ease(SimpleTween.Easing.EaseIn).OnCompleted(() =>
                                                {
                                                    SoundManagerWwise.instance.PlayEvent(SoundManagerWwise.star_hit);
                                                });
                                            }
                                        });
                                    }
                                });
                            }
                        });
                }
            });
        }

        
    }

    /// <summary>
    /// Only requests the rewarded ad; the coins are added in OnWatchVideoCompleted.
    /// </summary>
    public void WatchVideoToDoubleCoins()
    {
        GarnorexUnityAds.Instance.ShowRewardedAd(1);
    }

    /// <summary>
    /// Adds the run's coinValue a second time, doubling the earnings. The button is swapped for the
    /// completed marker, and the coin text counts from coinValue to twice it after a 0.8 second
    /// delay.
    /// </summary>
    public void OnWatchVideoCompleted()
    {
        if (GarnorexAnalytics.Instance.LogEarnVirtualCurrencyFromLevel != null)
            GarnorexAnalytics.Instance.LogEarnVirtualCurrencyFromLevel("Watch Video", GameManager.LevelName, GameManager.gameMode.ToString(), "Vehicle" + GameManager.GetCarIndex().ToString("D2"), "Coins", coinValue);

        SaveManager.AddCoins(coinValue);
        doubleCoinsButton.SetActive(false);
        doubleCoinsCompleted.SetActive(true);

        SimpleTween.SimpleTweener.AddTween(
                () => (float)(coinValue),
                x => coinText.text = (Mathf.CeilToInt(x)).ToString(),
                coinValue*2,
                0.5f
            ).Delay(0.8f).OnCompleted(() =>
                {
                    coinText.text = string.Format("{0:0,0}", coinValue*2);
                });
    }

    /// <summary>
    /// The comparison is strict, so matching the old best shows the old best and no "new" marker.
    /// Only a higher score is saved per game mode and sent to that mode's leaderboard.
    /// </summary>
    public void SetHighestScore(float score, float oldHighestScore)
    {
        if (score > oldHighestScore)
        {
            bestScoreText.text = string.Format("{0:0,0}", Mathf.CeilToInt(score));
            newTextField.gameObject.SetActive(true);
            GarnorexGameServices.Instance.PushScoreToLeaderBoard(GameManager.gameMode.ToString(), score);
            SaveManager.SetGameModeScore(GameManager.gameMode.ToString(), score);
        }
        else
        {
            bestScoreText.text = string.Format("{0:0,0}", Mathf.CeilToInt(oldHighestScore));
            
        }
    }

    /// <summary>
    /// Tweens the item's local scale toward amount times its current scale with the kick easing.
    /// For example, an amount of 1.2 over 0.3 seconds briefly enlarges the item by a fifth.
    /// </summary>
    void KickItem(Transform item, float amount, float time)
    {
        SimpleTween.SimpleTweener.AddTween(
            () => item.localScale,
            x => item.localScale = x,
            amount * item.localScale,
            time
        ).Ease(SimpleTween.Easing.EaseKick);
    }

    /// <summary>
    /// Scales the normal interstitial rate for runs of 2000 distance or more. For example, 0.5 with
    /// a rate of 92 passes 46.
    /// </summary>
    public float RepairEffectOnAdRate
    {
        get { return repairEffectOnAdRate; }
        set { repairEffectOnAdRate = value; }
    }
}
