/*
 * Drives the level picker in the racing main menu. Awake caches UI references, and Start loads the
 * level list, restores the last played index and shows that level. NextLevel and PrevLevel wrap
 * the index and redraw through InitLevelDetails. ChooseOrBuyLevel either saves the index and opens
 * the game-mode screen or opens a purchase popup. The popup's confirmation comes back through
 * CheckoutLevelPurchase, which charges coins and saves the unlock. Lock state is the saved unlock
 * value keyed by each level object's name.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using I2.Loc;

public class LevelListManager : MonoBehaviour {

	// GameObjects
	private Image levelImage;
	private Text levelNameText;
    private Text levelHighestScoreText, levelHighestScoreTextTimeAttack, levelHighestScoreTextTwoWay;
    private GameObject rightSideArrowImage, rightSideBasketImage;
    private Level[] levelList;
    private int levelIndexCur;
    private Level level;
    private ItemLocker itemLocker;
	private ExperienceLocker experienceLock;
    private MenuSystem menuSystem;
    private void Awake()
    {
        // The UI lookups run only in this scene; in any other scene these fields stay null and
        // only menuSystem is set.
        if (SceneManager.GetActiveScene().name == "MainMenu_Racer")
        {
            itemLocker = transform.Find("LevelInfoContainer").GetComponent<ItemLocker>();
            levelImage = transform.Find("LevelInfoContainer/LevelImage").GetComponent<Image>();
            levelNameText = transform.Find("LevelInfoContainer/LevelContainer/LevelName").GetComponent<Text>();
            rightSideArrowImage = transform.Find("BottomMenu/ChooseOrBuyContainer/ChooseOrBuyButton/Arrow").gameObject;
            rightSideBasketImage = transform.Find("BottomMenu/ChooseOrBuyContainer/ChooseOrBuyButton/Basket").gameObject;
            experienceLock = transform.Find("LevelInfoContainer/LockExperience").GetComponent<ExperienceLocker>();
        }
        menuSystem = GetComponentInParent<MenuSystem>();
    }

    // Use this for initialization
    void Start ()
    {
        if (SceneManager.GetActiveScene().name == "MainMenu_Racer")
        {
            // Level order, and so each index, follows the child order under LevelList.
            levelList = transform.Find("LevelList").GetComponentsInChildren<Level>();
            // InitLevelDetails indexes levelList with this saved value directly, so it must be
            // below levelList.Length.
            levelIndexCur = SaveManager.GetLastPlayedLevel();
            InitLevelDetails();
            PopUpMenu.instance.OnConfirmationClicked += CheckoutLevelPurchase;
        }
    }

    void OnEnable()
    {
        // level stays null until Start has run InitLevelDetails, so an enable before that is
        // skipped; later enables re-sync the button with the saved unlock state.
        if (level != null)
        {
            SetRightSideButtonText(isLevelLocked());
        }
    }

    public void NextLevel()
    {
        SoundManagerWwise.instance.PlayEvent(SoundManagerWwise.button_press);
        // Wraps forward: with 5 levels, index 4 goes back to 0.
        if (levelIndexCur < (levelList.Length - 1))
            levelIndexCur++;
        else
            levelIndexCur = 0;

        InitLevelDetails();
    }
    public void PrevLevel()
    {
        SoundManagerWwise.instance.PlayEvent(SoundManagerWwise.button_press);
        // Wraps backward: index 0 goes to Length - 1.
        if (levelIndexCur > 0)
            levelIndexCur--;
        else
            levelIndexCur = levelList.Length - 1;

        InitLevelDetails();
    }

    private void InitLevelDetails()
    {
        level = levelList[levelIndexCur];
        levelImage.sprite = level.levelImageSprite;
        levelNameText.text = level.GetLevelName();
        // Holds the display name only while browsing; ChooseOrBuyLevel replaces it with the
        // object's name before leaving the screen.
        GameManager.LevelName = level.GetLevelName();

        itemLocker.SetCoinsToUnlock(level.levelPrice);
		experienceLock.requiredLevel = level.experienceUnlockLevel;
		// Must come after requiredLevel is assigned so the lock is evaluated against the current
		// level.
		experienceLock.Lock_UnlockItem();
        ShowItemLock(isLevelLocked());
        SetRightSideButtonText(isLevelLocked());
    }

    // Used as a callback for popup confirmation event
    public void CheckoutLevelPurchase(int menuType)
    {
        // Code 1 is the type ChooseOrBuyLevel passes to BuyAction; confirmations for other
        // purchase types reach this handler too and are ignored.
        if (menuType == 1)
        {
            // Deducts the coins and hides the popup before the unlock is saved.
            PopUpMenu.instance.Checkout(level.levelPrice);
            UnlockLevel();
            SetRightSideButtonText(isLevelLocked());
            if (GarnorexAnalytics.Instance.LogSpendVirtualCurrency != null)
            {
                GarnorexAnalytics.Instance.LogSpendVirtualCurrency("Level Purchase", level.name, "-", "Coins", level.levelPrice);
            }
        }
    }
    private void UnlockLevel()
    {
        SaveManager.SaveUnlockValue(level.transform.name, 1);
        ShowItemLock(false);
    }
    private void ShowItemLock(bool condition)
    {
        itemLocker.ActivateTheLockItem(condition);
    }
    /// <summary>
    /// true means locked: the basket icon shows and the arrow hides.
    /// </summary>
    private void SetRightSideButtonText(bool condition)
    {
        rightSideArrowImage.SetActive(!condition);
        rightSideBasketImage.SetActive(condition);
    }
    /// <summary>
    /// Any saved value other than 1, including an unsaved level, counts as locked.
    /// </summary>
    private bool isLevelLocked()
    {
        if (SaveManager.GetUnlockValue(level.transform.name) == 1)
        {
            return false;
        }
        return true;
    }
    public void ChooseOrBuyLevel()
    {
        SoundManagerWwise.instance.PlayEvent(SoundManagerWwise.button_press);
        if (!isLevelLocked())
        {
            GameManager.LevelName = level.transform.name;
            SaveManager.SaveLastPlayedLevel(levelIndexCur);
            GameManager.MenuManager.ShowScreen(menuSystem.GameModeMenu);
        }
        else
        {
			// The popup title is the localized word plus a two-digit number, e.g. index 2 gives "
			// 03".
			PopUpMenu.instance.BuyAction(level.levelPrice, ScriptLocalization.Get("Level") + string.Format(" {0:D2}",(levelIndexCur + 1)), 1);
        }
    }
}
