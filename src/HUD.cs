using UnityEngine;

/// <summary>
/// The race HUD: the panels register themselves here, and only those of the current mode are
/// shown.
/// </summary>
public class HUD : MonoBehaviour
{
    private HighSpeedPanel highSpeedPanel;
    private WrongWayPanel wrongWayPanel;
    private ComboPanel comboPanel;
    private NitroScorePanel nitroScorePanel;
    private ScorePanel scorePanel;
    private RemainingTimePanel remainingTimePanel;
    private DistanceWithThiefPanel distanceWithThiefPanel;
    private HealthBarPanel healthBarPanel;
    private LifeCountPanel lifeCountPanel;
    private GameObject autoBrakeWarning;

    public HighSpeedPanel HighSpeedPanel { get { return highSpeedPanel; } set { highSpeedPanel = value; } }
    public WrongWayPanel WrongWayPanel { get { return wrongWayPanel; } set { wrongWayPanel = value; } }
    public ComboPanel ComboPanel { get { return comboPanel; } set { comboPanel = value; } }
    public NitroScorePanel NitroScorePanel { get { return nitroScorePanel; } set { nitroScorePanel = value; } }
    public ScorePanel ScorePanel { get { return scorePanel; } set { scorePanel = value; } }
    public RemainingTimePanel RemainingTimePanel { get { return remainingTimePanel; } set { remainingTimePanel = value; } }
    public DistanceWithThiefPanel DistanceWithThiefPanel { get { return distanceWithThiefPanel; } set { distanceWithThiefPanel = value; } }
    public HealthBarPanel HealthBarPanel { get { return healthBarPanel; } set { healthBarPanel = value; } }
    public LifeCountPanel LifeCountPanel { get { return lifeCountPanel; } set { lifeCountPanel = value; } }
    public GameObject AutoBrakeWarning { get { return autoBrakeWarning; } }

    private void Awake()
    {
        autoBrakeWarning = transform.Find("AutoBrakeWarning").gameObject;
        autoBrakeWarning.SetActive(false);
        // The speedometer reads the multiplier from the first frame.
        GetRecordText();
    }

    /// <summary>
    /// Turns on the panels of the given mode and off the panels of the other modes.
    /// </summary>
    public void ShowPanelsOfMode(GameManager.GameMode mode)
    {
        SetPanelActive<RemainingTimePanel>(mode == GameManager.GameMode.TimeAttack);
        SetPanelActive<DistanceWithThiefPanel>(mode == GameManager.GameMode.PoliceChase);
        SetPanelActive<HealthBarPanel>(mode == GameManager.GameMode.PoliceChase);
        SetPanelActive<LifeCountPanel>(mode == GameManager.GameMode.PoliceChase);
    }

    private void SetPanelActive<T>(bool condition) where T : Component
    {
        T panel = GetComponentInChildren<T>(true);
        if (panel != null)
            panel.gameObject.SetActive(condition);
    }

    /// <summary>
    /// The distance unit of the speedometer setting, "km" for kmh and "mi" for mph; the game's
    /// distance multiplier is set to match (distances are kept in metres).
    /// </summary>
    public string GetRecordText()
    {
        if (SaveManager.GetSpeedometerSetting() == 0)
        {
            GameManager.instance.DistanceUnitMult = 1f;
            return "km";
        }
        GameManager.instance.DistanceUnitMult = 0.621371f;
        return "mi";
    }
}
