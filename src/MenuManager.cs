/*
 * Drives the menu screens and the race flow of one scene. Menu navigation keeps one current screen
 * and a stack of the screens left behind. ShowScreen pushes onto that stack, GoBack pops from it,
 * and HideAllScreens clears it whenever the menus are entered afresh. The top bar's back button
 * shows only while the stack holds something. The race side freezes time with Time.timeScale 0 and
 * the Paused state for the 3-2-1 and for the continue offer. Both run as real-time coroutines,
 * each kept in a stored IEnumerator so it can be stopped or replaced.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// One per scene: shows and hides the menu screens, remembering the way back, and runs a race's
/// 3-2-1, pause, crash, continue offer and results.
/// </summary>
public class MenuManager : MonoBehaviour
{
    /// <summary>
    /// Invoked at the start of every GoBack, even when the stack is empty and nothing else happens.
    /// </summary>
    public System.Action onGoBack;

    /// <summary>
    /// Both may be left unassigned, and ShowLoadingScreen and CrashScreenActivator then do nothing.
    /// </summary>
    [SerializeField] private GameObject loadingScreen;
    [SerializeField] private GameObject crashScreen;
    /// <summary>
    /// Seconds of each screen fade, passed to every Show and Hide made here.
    /// </summary>
    public float fadeTime = 0.3f;
    /// <summary>
    /// Length of the continue offer: at 5 the text reads 5, 4, 3, 2, 1 a second apart, then 0, and
    /// the run ends.
    /// </summary>
    public int continueSeconds = 5;

    private MenuSystem menuSystem;
    private HUD hud;
    private PauseMenu pauseMenu;
    private RestartMenu restartMenu;

    /// <summary>
    /// Null until the first screen is shown; OnEnterCharacterMenu relies on that to make the
    /// character menu the root instead of pushing it.
    /// </summary>
    private MenuScreen currentScreen;
    private readonly Stack<MenuScreen> backStack = new Stack<MenuScreen>();

    /// <summary>
    /// Handles of the running coroutines, so a new start or the death state can stop the old one;
    /// null when none runs.
    /// </summary>
    private IEnumerator countDown;
    private IEnumerator continueCountDown;
    /// <summary>
    /// Reset on each race entry so the nitro button is initialised once per race, after its first
    /// count.
    /// </summary>
    private bool nitroReady;
    /// <summary>
    /// Set by ResumeGameAfterCrash so the count that follows turns AutoBrake off.
    /// </summary>
    private bool releaseAutoBrake;

    public HUD HUD
    {
        get { return hud; }
    }

    public MenuSystem MenuSystem
    {
        get { return menuSystem; }
    }

    private void Awake()
    {
        // The true argument makes inactive children count as well, so hidden screens and menus are
        // found.
        menuSystem = GetComponentInChildren<MenuSystem>(true);

        // In a scene without a HudMenu child, hud stays null.
        Transform hudMenu = transform.Find("HudMenu");
        if (hudMenu != null)
            hud = hudMenu.GetComponent<HUD>();

        pauseMenu = GetComponentInChildren<PauseMenu>(true);
        restartMenu = GetComponentInChildren<RestartMenu>(true);
    }

    #region Menus
    public void OnEnterStateMenus()
    {
        // Hides every screen and empties the stack, so the main menu has no way back and the back
        // button is hidden.
        HideAllScreens();
        currentScreen = menuSystem.MainMenu;
        currentScreen.Show(fadeTime, MenuScreen.TransitionDirection.In, null);
        SetBackButton();
    }

    /// <summary>
    /// The profile menu: the first screen on the first launch, else reached from the top bar.
    /// </summary>
    public void OnEnterCharacterMenu()
    {
        // With no screen shown yet, the character menu becomes the root with no back button;
        // otherwise it is pushed like any screen, and back returns to where the player was.
        if (currentScreen == null)
        {
            HideAllScreens();
            currentScreen = menuSystem.CharacterMenu;
            currentScreen.Show(fadeTime, MenuScreen.TransitionDirection.In, null);
            SetBackButton();
        }
        else
        {
            ShowScreen(menuSystem.CharacterMenu);
        }
    }

    /// <summary>
    /// The character menu's confirm button: ends the first launch and returns to the menus.
    /// </summary>
    public void CloseCharacterMenu()
    {
        // Cleared in either branch, so GetFirstLaunch reads false from now on.
        SaveManager.SetFirstLaunch(false);
        // Reached from the menus, the stack holds the way back. From the first launch it is empty,
        // so LeaveScreen never runs, the cameras are restored here and the menus are entered
        // afresh.
        if (backStack.Count > 0)
        {
            GoBack();
        }
        else
        {
            RestoreCharacterCamera();
            OnEnterStateMenus();
        }
    }

    public void ShowScreen(MenuScreen screen)
    {
        // Showing the current screen again would push it onto the stack above itself, so the call
        // is ignored.
        if (screen == currentScreen)
            return;

        if (currentScreen != null)
        {
            // The outgoing screen starts fading out while the new one fades in; both tweens run
            // side by side.
            LeaveScreen(MenuScreen.TransitionDirection.Forward);
            backStack.Push(currentScreen);
        }
        currentScreen = screen;
        currentScreen.Show(fadeTime, MenuScreen.TransitionDirection.Forward, null);
        SetBackButton();
    }

    public void GoBack()
    {
        // Raised while the screen being left is still showing, so its handler can tell.
        if (onGoBack != null)
            onGoBack();

        // With nothing to return to, the current screen stays.
        if (backStack.Count == 0)
            return;

        LeaveScreen(MenuScreen.TransitionDirection.Back);
        currentScreen = backStack.Pop();
        currentScreen.Show(fadeTime, MenuScreen.TransitionDirection.Back, null);
        SetBackButton();
    }

    public void ShowLoadingScreen(bool condition)
    {
        if (loadingScreen != null)
            loadingScreen.SetActive(condition);
    }

    /// <summary>
    /// ShowScreen and GoBack both leave through here, so leaving the character menu either way
    /// restores the cameras.
    /// </summary>
    private void LeaveScreen(MenuScreen.TransitionDirection direction)
    {
        if (currentScreen == menuSystem.CharacterMenu)
            RestoreCharacterCamera();
        currentScreen.Hide(fadeTime, direction, null);
    }

    private void HideAllScreens()
    {
        // Switches everything off at once without fades. The pop-up is not among Screens, so it is
        // cancelled and switched off separately.
        backStack.Clear();
        foreach (MenuScreen screen in menuSystem.Screens)
        {
            if (screen != null)
                screen.gameObject.SetActive(false);
        }
        if (menuSystem.PopUpMenu != null)
        {
            menuSystem.PopUpMenu.CancelPopUp();
            menuSystem.PopUpMenu.gameObject.SetActive(false);
        }
        ShowLoadingScreen(false);
    }

    private void SetBackButton()
    {
        // The top bar may be absent from the scene, and the button is then left alone.
        if (TopMenuManager.Instance != null)
            TopMenuManager.Instance.BackButtonSetActive(backStack.Count > 0);
    }

    /// <summary>
    /// Undoes what entering the character menu did to the cameras.
    /// </summary>
    private void RestoreCharacterCamera()
    {
        // OR-ing the Player layer bit back in is harmless if the bit is already set.
        CameraListManager.instance.TurnOnOffSecondCamera(2, false);
        Camera.main.cullingMask |= 1 << LayerMask.NameToLayer("Player");
    }
    #endregion

    #region Race
    public void OnEnterStateGame()
    {
        // Clears whatever a previous run left showing before the HUD comes up with the current
        // mode's panels.
        restartMenu.gameObject.SetActive(false);
        CrashScreenActivator(false);
        ShowLoadingScreen(false);

        hud.gameObject.SetActive(true);
        hud.ShowPanelsOfMode(GameManager.gameMode);

        nitroReady = false;
        StartCountDown();
    }

    private void StartCountDown()
    {
        // A new count replaces one still running, so two counts never fight over timeScale and the
        // state.
        if (countDown != null)
            StopCoroutine(countDown);
        countDown = CountDown();
        StartCoroutine(countDown);
    }

    /// <summary>
    /// Time stands still during the count; the nitro button is readied after the first one, once
    /// the engine has started.
    /// </summary>
    private IEnumerator CountDown()
    {
        // WaitForSecondsRealtime keeps ticking while timeScale is 0, so three one-second steps
        // show 3, 2, 1 and play resumes after about three real seconds.
        GameManager.state = GameManager.GameState.Paused;
        Time.timeScale = 0;

        for (int i = 3; i > 0; i--)
        {
            pauseMenu.ChangePauseCount(i.ToString(), true);
            yield return new WaitForSecondsRealtime(1f);
        }
        pauseMenu.ChangePauseCount("", false);

        Time.timeScale = 1;
        // CollisionDetector holds the brake through the count after a crash.
        if (releaseAutoBrake)
        {
            releaseAutoBrake = false;
            GameManager.Player.AutoBrake = false;
        }
        GameManager.state = GameManager.GameState.Playing;
        countDown = null;

        // Runs only after a race's first count. Later counts after a pause or a crash skip it,
        // because nitroReady stays true until OnEnterStateGame.
        if (!nitroReady)
        {
            nitroReady = true;
            SpeedBoost nitroButton = hud.GetComponentInChildren<SpeedBoost>(true);
            if (nitroButton != null)
                nitroButton.Init();
        }
    }

    public void PauseGame()
    {
        // Acts only while playing, so a pause pressed during a count, the continue offer or after
        // death does nothing.
        if (GameManager.state != GameManager.GameState.Playing)
            return;

        GameManager.state = GameManager.GameState.Paused;
        Time.timeScale = 0;
        hud.gameObject.SetActive(false);
        pauseMenu.ChangeToPauseMenu(true);
    }

    /// <summary>
    /// Resuming goes through a fresh 3-2-1, and the state becomes Playing only when that count
    /// ends.
    /// </summary>
    public void ResumeGame()
    {
        pauseMenu.ChangeToPauseMenu(false);
        hud.gameObject.SetActive(true);
        StartCountDown();
    }

    public void CrashScreenActivator(bool condition)
    {
        if (crashScreen != null)
            crashScreen.SetActive(condition);
    }

    public void ShowContinueMenu()
    {
        GameManager.state = GameManager.GameState.Paused;
        Time.timeScale = 0;
        pauseMenu.ChangeToContinueMenu(true);

        continueCountDown = ContinueCountDown();
        StartCoroutine(continueCountDown);
    }

    private IEnumerator ContinueCountDown()
    {
        for (int i = continueSeconds; i > 0; i--)
        {
            pauseMenu.ChangeContinueRemainingTimeText(i.ToString());
            yield return new WaitForSecondsRealtime(1f);
        }
        // When time runs out, the offer is declined on the player's behalf. continueCountDown is
        // cleared first, so the StopContinueCountDown inside DeclineContinue does not stop this
        // coroutine partway.
        pauseMenu.ChangeContinueRemainingTimeText("0");
        continueCountDown = null;
        DeclineContinue();
    }

    /// <summary>
    /// Pays the continue and plays on.
    /// </summary>
    public void ApproveContinue()
    {
        // Refused while the offer is not showing or the coins fall short; the countdown keeps
        // running then, so the offer can still expire.
        int coins = pauseMenu.CalculatedContinueCoins;
        if (!pauseMenu.IsConinueMenu || !SaveManager.HasSufficientCoins(coins))
            return;

        // The countdown is stopped before paying, so it cannot decline while the approval is under
        // way. The analytics call is made only when its hook is set.
        StopContinueCountDown();
        SaveManager.DecreaseCoins(coins);
        if (GarnorexAnalytics.Instance.LogSpendVirtualCurrency != null)
            GarnorexAnalytics.Instance.LogSpendVirtualCurrency("Continue", GameManager.LevelName, GameManager.gameMode.ToString(), "Coins", coins);

        pauseMenu.ChangeToContinueMenu(false);
        // Resumes with releaseAutoBrake set, through the same 3-2-1 as a pause.
        ResumeGameAfterCrash();
    }

    /// <summary>
    /// No continue: the run ends.
    /// </summary>
    public void DeclineContinue()
    {
        if (!pauseMenu.IsConinueMenu)
            return;

        StopContinueCountDown();
        pauseMenu.ChangeToContinueMenu(false);
        // timeScale is restored before GameOver, so whatever follows runs at normal speed.
        Time.timeScale = 1;
        GameManager.instance.GameOver();
    }

    private void StopContinueCountDown()
    {
        if (continueCountDown != null)
            StopCoroutine(continueCountDown);
        continueCountDown = null;
    }

    public void ResumeGameAfterCrash()
    {
        // The flag makes the next completed count release the auto-brake; the state stays Paused
        // until then.
        releaseAutoBrake = true;
        hud.gameObject.SetActive(true);
        StartCountDown();
    }

    public void DeactivatePowerUpButtons()
    {
        // Inactive children are included, so every Powerup under the HUD is switched off, whether
        // or not it was showing.
        foreach (Powerup powerup in hud.GetComponentsInChildren<Powerup>(true))
            powerup.gameObject.SetActive(false);
    }

    public void OnEnterStateDeath()
    {
        // A count still running would otherwise set the state back to Playing and timeScale to 1
        // after death.
        if (countDown != null)
            StopCoroutine(countDown);
        countDown = null;
        // The results count up on tweens, which need time to run.
        Time.timeScale = 1;

        hud.gameObject.SetActive(false);
        // The pause and count overlays are cleared before the results screen fades in.
        pauseMenu.ChangeToPauseMenu(false);
        pauseMenu.ChangePauseCount("", false);
        restartMenu.Show(fadeTime, MenuScreen.TransitionDirection.In, null);
    }

    /// <summary>
    /// The results screen's "race again": the same level from the start.
    /// </summary>
    public void RestartRace()
    {
        // The loading screen covers the async load, and the level restarts from its own scene by
        // name.
        ShowLoadingScreen(true);
        SceneManager.LoadSceneAsync(SceneManager.GetActiveScene().name);
    }

    public void GoToMainMenu()
    {
        ShowLoadingScreen(true);
        SceneManager.LoadSceneAsync("MainMenu_Racer");
    }
    #endregion
}
