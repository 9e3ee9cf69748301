/*
 * Drives the top bar of the menus: coin counter, experience level and bar, back button and service
 * buttons. OnEnable refreshes everything from saved data. SetCoinText animates the coin count from
 * lastCoinCount to the saved value. ChangeExperiencePercentage plays one full bar fill per gained
 * level before settling on the current percentage. The static Instance points at whichever object
 * ran Awake last.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class TopMenuManager : MonoBehaviour
{
    private static TopMenuManager instance;
    public static TopMenuManager Instance { get { return instance; } }
    private Text coinText;
    /// <summary>
    /// Coin value last shown; the animation counts up or down from it, and OnEnable and CoinAnim
    /// keep it in step with the save.
    /// </summary>
    private int lastCoinCount;

    private Image experienceBar;
    private Text experienceLevel;
    private Button characterButton;
    private Transform profilePictureHolder;
    private GameObject backButton;
    private Color32 halfOpacity = new Color32(255, 255, 255, 100);

    private void Awake()
    {
        instance = this;

        coinText = transform.Find("TopRightMenu/GoToInAppButton/MoneyContainer/CoinText").GetComponent<Text>();
        characterButton = transform.Find("Experience").GetComponent<Button>();
        experienceLevel = transform.Find("Experience/ExperienceBarContainer/LevelNumberContainer/LevelNumberText").GetComponent<Text>();
        experienceBar = transform.Find("Experience/ExperienceBarContainer/BarHolder/Bar").GetComponent<Image>();
        profilePictureHolder = transform.Find("Experience/ExperienceBarContainer/ProfilePicHolder");
        backButton = transform.Find("BackButton").gameObject;
    }

    private void OnEnable()
    {
        lastCoinCount = SaveManager.CoinCount;
        // The "0,0" format groups thousands, so 1234 shows as "1,234".
        coinText.text = string.Format("{0:0,0}", SaveManager.CoinCount);

        int expLevel = GameManager.instance.ExperienceHolder.GetExperienceLevel();
        experienceLevel.text = expLevel.ToString();

        if (expLevel >= 10)
        {
            // Once the level reaches 10 or more the bar's container is hidden, leaving only the
            // level number.
            experienceBar.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            experienceBar.fillAmount = GameManager.instance.ExperienceHolder.GetExperiencePercentage();
        }

        if (SceneManager.GetActiveScene().name != "MainMenu_Racer")
        {
            characterButton.interactable = false;
            profilePictureHolder.Find("OutlineImage").GetComponent<Image>().enabled = false;
        }
    }

    public void BackButtonSetActive(bool condition)
    {
        backButton.SetActive(condition);
    }

    public void ChangeExperiencePercentage()
    {
        ExperiencePercentageRecursive(GameManager.instance.ExperienceHolder.LevelUp);
    }

    /// <summary>
    /// It should run before Init of ExperienceHolder.
    /// </summary>
    private void ExperiencePercentageRecursive(int levelUp)
    {
        // Each pending level-up fills the bar over one second, empties it and shows the level
        // reached at that step. Example: LevelUp 2 with current level 5 shows 4 after the first
        // fill and 5 after the second, before the final tween.
        if (levelUp > 0)
        {
            SimpleTween.SimpleTweener.AddTween(() => experienceBar.fillAmount, x => experienceBar.fillAmount = x, 1, 1)
                .Ease(SimpleTween.Easing.EaseLinear).OnCompleted(() =>
                {
                    experienceBar.fillAmount = 0;
                    experienceLevel.text = (GameManager.instance.ExperienceHolder.GetExperienceLevel() - (levelUp - 1)).ToString();
                    ExperiencePercentageRecursive(levelUp - 1);
                });
        }
        else
        {
            // Init runs only after every full fill has played; the percentage for the last tween
            // and the level text are read after it.
            GameManager.instance.ExperienceHolder.Init();
            SimpleTween.SimpleTweener.AddTween(() => experienceBar.fillAmount, x => experienceBar.fillAmount = x, GameManager.instance.ExperienceHolder.GetExperiencePercentage(), 1)
                .Ease(SimpleTween.Easing.EaseLinear);
            experienceLevel.text = GameManager.instance.ExperienceHolder.GetExperienceLevel().ToString();
        }
    }


    public void SetCoinText()
    {
        // Coroutines cannot start on an inactive object, so the text is set directly; OnEnable
        // later resyncs lastCoinCount.
        if (isActiveAndEnabled)
        {
            StartCoroutine("CoinAnim");
        }
        else
        {
            coinText.text = string.Format("{0:0,0}", SaveManager.CoinCount);
        }
    }

    private IEnumerator CoinAnim()
    {
        SoundManagerWwise.instance.PlayEvent(SoundManagerWwise.cash_effect);
        int newCoin = SaveManager.CoinCount;
        float overTime = 0.75f;

        coinText.text = string.Format("{0:0,0}", lastCoinCount);

        if (lastCoinCount != newCoin)
        {
            // Real time is used so the count keeps running even when the game's time scale is
            // zero.
            float startTime = Time.realtimeSinceStartup;
            while (Time.realtimeSinceStartup < startTime + overTime)
            {
                // Example: going from 1000 to 1600, after 0.375 seconds the factor is 0.5 and
                // 1,300 is shown; the format rounds the float.
                coinText.text = string.Format("{0:0,0}", Mathf.Lerp(lastCoinCount, newCoin, ((Time.realtimeSinceStartup - startTime) / overTime)));
                yield return null;
            }
        }
        yield return null;
        // Written again after the loop because the last frame inside it can stop short of the
        // target.
        coinText.text = string.Format("{0:0,0}", newCoin);
        lastCoinCount = newCoin;
    }

    #region PlayServices button stuff
    public void ShowLeaderBoard()
    {
        SoundManagerWwise.instance.PlayEvent(SoundManagerWwise.button_press);
        GarnorexGameServices.Instance.ShowLeaderBoard();
    }

    public void ShowAchievements()
    {
        SoundManagerWwise.instance.PlayEvent(SoundManagerWwise.button_press);
        GarnorexGameServices.Instance.ShowAchievements();
    }

    #endregion

    public Text CoinText
    {
        get
        {
            return coinText;
        }

        set
        {
            coinText = value;
        }
    }
}
