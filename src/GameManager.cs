/*
 * GameManager is a singleton kept alive across scene loads that sets up each scene as it loads and
 * tracks accumulated play time. Awake keeps the first instance and subscribes it to sceneLoaded.
 * OnSceneLoaded then looks up the scene's MenuManager, and for level scenes also the player, level
 * and score managers, before calling StartMainMenu or StartLevel. Static accessors read these
 * references through instance, so they work only after Awake and, for level objects, after a level
 * has loaded. Play time is measured from the totalTime baseline and added to the saved total on
 * game over, quit and pause.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameManager : MonoBehaviour {
    public enum GameState {
        InMenus,
        Playing,
        Paused,
        Dead
    }
    public enum GameMode {
        OneWay, TwoWay, TimeAttack, PoliceChase, FreeMode, TaxiDriver
    }
    
    private GameObject sideChecker;
    /// <summary>
    /// Set to InMenus by StartMainMenu, Paused by StartLevel and Dead by GameOverJob.
    /// </summary>
    public static GameState state;
    public static GameMode gameMode;
    private Scene currentScene;

    public System.Action<bool> OnCloseCall
    {
        get;
        set;
    }
    
    public System.Action<bool> OnRabbitCatch
    {
        get;
        set;
    }
    
    public System.Action<int> OnPowerUpCanceled
    {
        get;
        set;
    }
    
    public System.Action<int, float> OnPowerUpClicked
    {
        get;
        set;
    }
    
    public System.Action<int> OnBonusTaken
    {
        get;
        set;
    }

    public System.Action<int, bool> OnCameraChange
    {
        get;
        set;
    }
    
    private static int vehicleCurIndex;
    public int vehicleListSize;
    private static int selectedCarIndex;
    private static int selectedCharacterIndex;

    public static int SelectedCharacterIndex
    {
        get { return selectedCharacterIndex; }
        set { selectedCharacterIndex = value; }
    }

    private static string levelName;

    public ExperienceHolder ExperienceHolder => experienceHolder;

    private float distanceUnitMult = 1f;

    public float DistanceUnitMult {
        get { return distanceUnitMult; }
        set { distanceUnitMult = value; }
    }

    private static bool gameFinish;

    public static bool GameFinish {
        get { return gameFinish; }
        set { gameFinish = value; }
    }

    /// <summary>
    /// These accessors dereference instance, so they throw before Awake has run. Level references
    /// are only refreshed when a level scene loads, so in the menu they still hold what the last
    /// level load found.
    /// </summary>
    public static PlayerControl Player {
        get {
            return instance.player;
        }
    }

    public static LevelManager LevelManager {
        get {
            return instance.levelManager;
        }
    }

    public static ScoreManager ScoreManager {
        get {
            return instance.scoreManager;
        }
    }

    public static MenuManager MenuManager {
        get {
            return instance.menuManager;
        }
    }

    private PlayerControl player;
    private LevelManager levelManager;
    private ScoreManager scoreManager;
    private MenuManager menuManager;
    private ExperienceHolder experienceHolder;

    public float speedDecreaserRatio = 0.4f;

    public GameObject SideChecker {
        get { return sideChecker; }
    }

    public Scene CurrentScene {
        get { return currentScene; }
        set { currentScene = value; }
    }

    public int rangeForCreation = 150;
    public int rangeForCreationBack = -50;

    public int RangeForCreation {
        get { return rangeForCreation; }
        set { rangeForCreation = value; }
    }

    public int RangeForCreationBack {
        get { return rangeForCreationBack; }
        set { rangeForCreationBack = value; }
    }

    public static string LevelName {
        get { return levelName; }
        set { levelName = value; }
    }

    /// <summary>
    /// The setter stores a position in Vehicle3DList.VehicleIdList and selects the id found there,
    /// so value must be a valid index of that list; for example, setting 2 makes GetCarIndex return
    /// VehicleIdList[2].
    /// </summary>
    public static int VehicleCurIndex {
        get { return vehicleCurIndex; }

        set {
            vehicleCurIndex = value;
            SetCarIndex(Vehicle3DList.VehicleIdList[value]);
        }
    }

    /// <summary>
    /// This writes selectedCarIndex without touching vehicleCurIndex, so calling it directly can
    /// leave the two out of step.
    /// </summary>
    public static void SetCarIndex(int index) {
        selectedCarIndex = index;
    }

    public static int GetCarIndex() {
        return selectedCarIndex;
    }

    public static GameState CurrentState {
        get { return state; }
    }

    /// <summary>
    /// Realtime timestamp up to which play time has already been added to the saved total.
    /// </summary>
    public float totalTime;
    
    public static GameManager instance;
    private void Awake()
    {
        // Only the first GameManager survives scene loads; later copies destroy their own
        // GameObject and stop here, so they never handle sceneLoaded.
        if (!instance) {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }else{
			GameObject.Destroy(gameObject);
			return;
        }
        
        // Only the surviving instance reaches this line, so the handler is registered once.
        SceneManager.sceneLoaded += OnSceneLoaded;
        
        currentScene = SceneManager.GetActiveScene();
        
        Application.targetFrameRate = 200;
        
        sideChecker = Resources.Load("SideChecker") as GameObject;
        
        experienceHolder = new ExperienceHolder ();
        experienceHolder.Init ();
        
        totalTime = Time.realtimeSinceStartup;
    }


    void OnSceneLoaded (Scene scene, LoadSceneMode mode) {
        currentScene = SceneManager.GetActiveScene ();
        // Scene objects are replaced on every load, so the menu reference is looked up again each
        // time. Clearing gameFinish ensures a finished flag never carries into the next scene.
        menuManager = FindObjectOfType<MenuManager> ();
        gameFinish = false;

        // The logo scene is left alone: no state change, no lookups beyond the menu manager.
        if (currentScene.name == "GarnorexLogo")
        {
            
        }
        else if (currentScene.name == "MainMenu_Racer") {
            // Time scale is reset to 1 only when entering the main menu; level scenes keep
            // whatever value is current.
            Time.timeScale = 1;
            StartMainMenu ();
        } else {
            player = FindObjectOfType<PlayerControl> ();
            levelManager = FindObjectOfType<LevelManager> ();
            scoreManager = FindObjectOfType<ScoreManager> ();
            
            StartLevel ();
        }
        
    }

    public void ActivateQuitPopUp()
    {
        PopUpMenu.instance.ActivateQuitPopUp();
    }
    
    public void StartMainMenu ()
    {
        GarnorexAds.HideBannerAd();
		
        // On first launch the character menu opens with camera 2 turned on and the back button
        // hidden. The main camera stops rendering the Player layer.
        if(SaveManager.GetFirstLaunch())
        {
            menuManager.OnEnterCharacterMenu();
            CameraListManager.instance.TurnOnOffSecondCamera(2, true);
            // Clears one bit of the mask: if Player were layer 8, this ANDs the mask with the
            // complement of 256.
            Camera.main.cullingMask &= ~(1 << LayerMask.NameToLayer("Player"));
            
            TopMenuManager.Instance.BackButtonSetActive(false);
        }
        else
        {
            menuManager.OnEnterStateMenus();
        }
			
		state = GameState.InMenus;
    }

    private void StartLevel () {
        GarnorexAds.HideBannerAd();
		// The screen stays awake for the whole level until GameOver restores the system setting.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
        menuManager.OnEnterStateGame ();
        player.gameObject.SetActive (true);
        player.Reset ();
        levelManager.StartGame ();
		
		// A level begins in Paused, not Playing.
		state = GameState.Paused;
    }

    public void GameOver () {
        // Adds the seconds since the baseline, then moves the baseline to now so they are not
        // counted twice. For example, a saved 100, baseline 40 and current 70 saves 130 and sets
        // the baseline to 70.
        SaveManager.SaveTotalPlayTime(SaveManager.GetTotalPlayTime() + Time.realtimeSinceStartup - totalTime);
        totalTime = Time.realtimeSinceStartup;
        
        menuManager.DeactivatePowerUpButtons ();
        PowerupManager.CancelAllPowerups ();
        
        GameOverJob ();
        Screen.sleepTimeout = SleepTimeout.SystemSetting;
    }
    
    private void GameOverJob () {
        state = GameState.Dead;

        // The current camera setting is saved before switching to camera 0, so the switch does not
        // overwrite it.
        player.VehicleCameraController.SaveCameraSetting ();
        player.VehicleCameraController.ChangeCamera (0);
        
        
        player.VehicleEngine.gameObject.SetActive (false);
        
        // Each panel is null-checked separately. If both high speed and wrong way are active, the
        // final score is recalculated once after each duration.
        if (menuManager.HUD.HighSpeedPanel != null && menuManager.HUD.HighSpeedPanel.HighSpeedActive) {
            scoreManager.CalculateHighSpeedDuration ();
            scoreManager.ChangeFinalScore ();
        }

        if (menuManager.HUD.WrongWayPanel != null && menuManager.HUD.WrongWayPanel.WrongWayActive) {
            scoreManager.CalculateWrongWayDuration ();
            scoreManager.ChangeFinalScore ();
        }
        
        menuManager.OnEnterStateDeath ();
    }
    
    private void OnApplicationQuit()
    {
        // Same accumulation as GameOver, so time since the last save is stored on exit.
        SaveManager.SaveTotalPlayTime(SaveManager.GetTotalPlayTime() + Time.realtimeSinceStartup - totalTime);
        totalTime = Time.realtimeSinceStartup;
    }

    private void OnApplicationPause(bool pauseState)
    {
        // Time is saved only when the app goes into pause. Resuming saves nothing and moves the
        // baseline to now, so the time in the background is not counted.
        if (pauseState)
        {
            SaveManager.SaveTotalPlayTime(SaveManager.GetTotalPlayTime() + Time.realtimeSinceStartup - totalTime);
        }
        totalTime = Time.realtimeSinceStartup;
    }
}
