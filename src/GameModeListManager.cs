/*
 * Runs the main-menu game mode picker. Awake, in the menu scene only, finds five mode toggles by
 * fixed paths, caches their checkmarks, and fills in saved high scores for four modes. Selecting a
 * mode writes it to GameManager.gameMode and shows only that toggle's checkmark, which pulses in a
 * coroutine. OnEnable reapplies the last selection silently. ChooseOrBuyLevel starts the async
 * load of GameManager.LevelName and shows the loading screen.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Controls the game mode list which is in the main menu
/// </summary>
public class GameModeListManager : MonoBehaviour
{
    Transform[] gameModeToggleList;
    private Image[] gameModeToggleCheckMarkList;
    /// <summary>
    /// This keeps the last chosen index so OnEnable can restore it when the panel reappears.
    /// </summary>
    private int toggleOption = 0;
    /// <summary>
    /// This holds the running pulse coroutine so it can be stopped before another starts. Without
    /// it, several pulses would fight over the same scale.
    /// </summary>
    private IEnumerator instanceIEnum = null;

    private float oneWayScore, twoWayScore, timeAttackScore, policaChaseScore;

    private void Awake()
    {
        // In any other scene the arrays stay null, and OnEnable skips its work because of its null
        // check.
        if (SceneManager.GetActiveScene().name != "MainMenu_Racer")
            return;

        // The index order here has to match the GameManager.GameMode values, because
        // ChangeGameModeNoSound casts the index directly.
        int gameModeCount = 5;

        gameModeToggleList = new Transform[gameModeCount];
        gameModeToggleCheckMarkList = new Image[gameModeCount];

        gameModeToggleList[0] = transform.Find("GameModesToggleGroup/OneWayToggle");
        gameModeToggleList[1] = transform.Find("GameModesToggleGroup/TwoWayToggle");
        gameModeToggleList[2] = transform.Find("GameModesToggleGroup/TimeAttackToggle");
        gameModeToggleList[3] = transform.Find("GameModesToggleGroup/PoliceChase");
        gameModeToggleList[4] = transform.Find("GameModesToggleGroup/FreeRideToggle");

        toggleOption = 0;
        instanceIEnum = null;

        for (int i = 0; i < gameModeToggleList.Length; i++)
        {
            //Fill checkbox array with their own transform
            gameModeToggleCheckMarkList[i] = gameModeToggleList[i].Find("Background/Checkmark").GetComponent<Image>();
        }

        InitScoreDetails();
    }

    private void OnEnable()
    {
        if (gameModeToggleList != null)
            ChangeGameModeNoSound(toggleOption);
    }

    /// <summary>
    /// It is getting score variables from SaveManager and assigns that variables to front-end UI objects
    /// </summary>
    private void InitScoreDetails()
    {
        oneWayScore = SaveManager.GetGameModeScore(GameManager.GameMode.OneWay.ToString());
        twoWayScore = SaveManager.GetGameModeScore(GameManager.GameMode.TwoWay.ToString());
        timeAttackScore = SaveManager.GetGameModeScore(GameManager.GameMode.TimeAttack.ToString());
        policaChaseScore = SaveManager.GetGameModeScore(GameManager.GameMode.PoliceChase.ToString());

        // The custom format groups digits with the culture's separator and keeps at least two
        // digits. For example, 1234567 becomes "1,234,567" and 5 becomes "05". The fifth toggle
        // gets no score.
        gameModeToggleList[0].Find("Score/HighestScore").GetComponent<Text>().text = string.Format("{0:0,0}", oneWayScore);
        gameModeToggleList[1].Find("Score/HighestScore").GetComponent<Text>().text = string.Format("{0:0,0}", twoWayScore);
        gameModeToggleList[2].Find("Score/HighestScore").GetComponent<Text>().text = string.Format("{0:0,0}", timeAttackScore);
        gameModeToggleList[3].Find("Score/HighestScore").GetComponent<Text>().text = string.Format("{0:0,0}", policaChaseScore);
    }

    /// <summary>
    /// Entry for the event triggering
    /// </summary>
    /// <param name="index"></param>
    public void ChangeGameMode(int index)
    {
        SoundManagerWwise.instance.PlayEvent(SoundManagerWwise.button_press);
        ChangeGameModeNoSound(index);
    }

    /// <summary>
    /// Controlling game mode toggle
    /// </summary>
    /// <param name="index"></param>
    private void ChangeGameModeNoSound(int index)
    {
        //Stop the animation
        if (instanceIEnum != null)
            StopCoroutine(instanceIEnum);

        // Any int is accepted by the cast, but the checkmark loop only matches indices 0 to 4.
        GameManager.gameMode = (GameManager.GameMode)index;
        toggleOption = index;

        for (int i = 0; i < gameModeToggleCheckMarkList.Length; i++)
        {
            //Filled checkboxes
            if (index == i)
            {
                // Exactly one checkmark is enabled, and only that one pulses.
                gameModeToggleCheckMarkList[i].enabled = true;

                if (instanceIEnum != null)
                    StopCoroutine(instanceIEnum);

                instanceIEnum = BlinkToggle(gameModeToggleCheckMarkList[i]);
                StartCoroutine(instanceIEnum);
            }
            else
            {
                gameModeToggleCheckMarkList[i].enabled = false;
            }
        }
    }

    /// <summary>
    /// Test function, if player wants, it is not in use
    /// </summary>
    /// <param name="image"></param>
    /// <returns></returns>
    private IEnumerator RotateToggle(Image image)
    {
        while (true)
        {
            image.rectTransform.Rotate(new Vector3(0, 0, -0.8f));
            yield return new WaitForSeconds(0.02f);
        }
    }

    /// <summary>
    /// Controls sizing of the toggle
    /// </summary>
    /// <param name="image"></param>
    /// <returns></returns>
    private IEnumerator BlinkToggle(Image image)
    {
        // This alternates the scale between 1.005 and 0.995. Each realtime wait yields at least
        // one frame, so a phase lasts roughly 12 frames. Using unscaled time keeps the pulse
        // running when the game's timeScale is zero.
        while (true)
        {
            image.rectTransform.localScale = new Vector3(1.005f, 1.005f, 0);
            for (int i = 0; i < 12; i++)
            {
                yield return new WaitForSecondsRealtime(0.0025f);
            }

            image.rectTransform.localScale = new Vector3(0.995f, 0.995f, 0);
            for (int i = 0; i < 12; i++)
            {
                yield return new WaitForSecondsRealtime(0.0025f);
            }
        }
    }

    /// <summary>
    /// Enter for level selection event
    /// </summary>
    public void ChooseOrBuyLevel()
    {
        SoundManagerWwise.instance.PlayEvent(SoundManagerWwise.button_press);
        StartTheGame();
    }

    /// <summary>
    /// It starts game
    /// </summary>
    private void StartTheGame()
    {
        GarnorexAds.ShowBannerAd();
        // The scene loads asynchronously, so the loading screen is shown right after the load
        // starts.
        SceneManager.LoadSceneAsync(GameManager.LevelName);

        GameManager.MenuManager.ShowLoadingScreen(true);
    }
}
