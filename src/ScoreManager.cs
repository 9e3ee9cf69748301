/*
 * Scores one run. Close calls arrive through GameManager's OnCloseCall event and build a combo
 * that lapses after comboTime seconds without another. Nitro time arrives through
 * OnPowerUpClicked. Update watches high-speed and wrong-way streaks each playing frame: it opens a
 * panel when a streak starts and banks the panel's measured duration when it ends. Every change
 * recomputes totalScore from the level distance, the close-call steps and the banked seconds, and
 * writes it to the ScorePanel when there is one.
 */
using UnityEngine;

/// <summary>
/// The run's score: close calls and their combo, nitro, high-speed and wrong-way streaks, timed
/// on their panels and added to the distance on the ScorePanel.
/// </summary>
public class ScoreManager : MonoBehaviour
{
    public CloseCallAnim closeCallEffect;
    public float closeCallEffectOffset = 250f;
    public float comboTime = 3f;
    public float highSpeedLimit = 100f;
    /// <summary>
    /// closeCallScore counts combo steps, and each step is worth closeCallPoints: a chain of three
    /// close calls adds 1 + 2 + 3 = 6 steps, which is 300 points at 50.
    /// </summary>
    public int closeCallPoints = 50;
    /// <summary>
    /// Points for each second banked from high-speed, wrong-way or nitro streaks.
    /// </summary>
    public int secondPoints = 20;

    private float totalScore;
    private int closeCallScore;
    private float highSpeedDuration;
    private float nitroDuration;
    private float wrongWayDuration;
    private int closeCallCombo;
    private float lastCloseCallTime;

    public float TotalScore { get { return totalScore; } }
    public int CloseCallScore { get { return closeCallScore; } }
    public float HighSpeedDuration { get { return highSpeedDuration; } }
    public float NitroDuration { get { return nitroDuration; } }
    public float WrongWayDuration { get { return wrongWayDuration; } }

    private void Start()
    {
        // PlayerControl's Awake resets OnPowerUpClicked, so this subscribes after it.
        GameManager.instance.OnCloseCall += OnCloseCall;
        GameManager.instance.OnPowerUpClicked += OnPowerUpClicked;
    }

    private void OnDestroy()
    {
        // GameManager outlives the level; a later run must not reach this one.
        if (GameManager.instance != null)
        {
            GameManager.instance.OnCloseCall -= OnCloseCall;
            GameManager.instance.OnPowerUpClicked -= OnPowerUpClicked;
        }
    }

    private void Update()
    {
        if (GameManager.state != GameManager.GameState.Playing)
            return;

        // A combo ends when comboTime passes without a close call. The panel exists only from
        // combo 2, so it is closed only then.
        if (closeCallCombo > 0 && Time.time - lastCloseCallTime > comboTime)
        {
            if (closeCallCombo > 1 && HUD.ComboPanel != null)
                HUD.ComboPanel.CloseComboPanel();
            closeCallCombo = 0;
        }

        float speed = GameManager.Player.Speed;
        if (HUD.HighSpeedPanel != null)
        {
            // A streak's seconds are added only when the speed drops back below highSpeedLimit.
            bool highSpeed = speed >= highSpeedLimit;
            if (highSpeed && !HUD.HighSpeedPanel.HighSpeedActive)
                HUD.HighSpeedPanel.ActivateHighSpeedPanel();
            else if (!highSpeed && HUD.HighSpeedPanel.HighSpeedActive)
                CalculateHighSpeedDuration();
        }

        if (HUD.WrongWayPanel != null && GameManager.gameMode == GameManager.GameMode.TwoWay)
        {
            // Lanes left of x 0 carry the oncoming traffic; the bike starts on the centre line and
            // rides them once it is nearer their first lane (x -1.8) than the line.
            bool wrongWay = GameManager.Player.transform.position.x < -0.9f;
            if (wrongWay && !HUD.WrongWayPanel.WrongWayActive)
                HUD.WrongWayPanel.ActivateWrongWayPanel();
            else if (!wrongWay && HUD.WrongWayPanel.WrongWayActive)
                CalculateWrongWayDuration();
        }

        // Recomputed every playing frame, so the distance part keeps the score moving.
        ChangeFinalScore();
    }

    private HUD HUD
    {
        get { return GameManager.MenuManager.HUD; }
    }

    private void OnCloseCall(bool rightSide)
    {
        if (GameManager.state != GameManager.GameState.Playing)
            return;

        // A close call within comboTime of the last raises the combo, else starts it at 1. With
        // comboTime 3, calls at t = 0, 2 and 4 give combos 1, 2, 3; a fourth at t = 8 restarts at
        // 1.
        closeCallCombo = (closeCallCombo > 0 && Time.time - lastCloseCallTime <= comboTime) ? closeCallCombo + 1 : 1;
        lastCloseCallTime = Time.time;
        closeCallScore += closeCallCombo;

        if (HUD.ComboPanel != null)
        {
            // Combo 2 opens the panel, and higher combos update it.
            if (closeCallCombo == 2)
                HUD.ComboPanel.StartComboPanel(closeCallCombo);
            else if (closeCallCombo > 2)
                HUD.ComboPanel.ShowComboPanel(closeCallCombo);
        }

        if (closeCallEffect != null)
        {
            CloseCallAnim effect = closeCallEffect.Spawn();
            effect.transform.SetParent(HUD.transform, false);
            effect.ActiveRectTransform.anchoredPosition = new Vector2(rightSide ? closeCallEffectOffset : -closeCallEffectOffset, 0);
            // Shows the points of this call alone: combo 3 at 50 points reads +150.
            effect.ActiveText.text = "+" + closeCallCombo * closeCallPoints;
            effect.StartCloseCallEffect();
        }

        ChangeFinalScore();
    }

    /// <summary>
    /// 2 starts the nitro timing, 3 ends it and adds its length; other ids are not nitro.
    /// </summary>
    private void OnPowerUpClicked(int id, float duration)
    {
        if (HUD.NitroScorePanel == null)
            return;

        if (id == 2)
        {
            HUD.NitroScorePanel.ActivateNitroScorePanel();
        }
        else if (id == 3)
        {
            // The panel measures the nitro's length; it is banked only on the end id.
            nitroDuration += HUD.NitroScorePanel.GetNitroScoreDuration();
            ChangeFinalScore();
        }
    }

    public void CalculateHighSpeedDuration()
    {
        highSpeedDuration += HUD.HighSpeedPanel.GetHighSpeedDuration();
        ChangeFinalScore();
    }

    public void CalculateWrongWayDuration()
    {
        wrongWayDuration += HUD.WrongWayPanel.GetWrongWayDuration();
        ChangeFinalScore();
    }

    public void ChangeFinalScore()
    {
        // With distance 1000, 6 close-call steps, 4 s at high speed and 1 s of nitro at the
        // defaults: 1000 + 6*50 + 5*20 = 1400. The panel shows it truncated to an int.
        totalScore = GameManager.LevelManager.TotalDistance
            + closeCallScore * closeCallPoints
            + (highSpeedDuration + wrongWayDuration + nitroDuration) * secondPoints;

        if (HUD.ScorePanel != null)
            HUD.ScorePanel.SetScoreText((int)totalScore);
    }
}
