/*
 * Runs the vehicle selection screen. Arrow buttons cycle GameManager.VehicleCurIndex through the
 * 3D model list with wraparound. VehicleArrangements shows the chosen model and refreshes its
 * name, price, lock overlay, right-hand button image and engine customization. The right-hand
 * button either confirms an unlocked vehicle and opens the level screen, or opens a purchase popup
 * whose confirmation comes back through BuyCar to spend coins and save the unlock. The locker,
 * rotater, model list and engine customization are looked up only in the main menu scene, and the
 * methods that use them depend on those lookups.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class VehicleListManager : MonoBehaviour
{
    private GameObject rightSideArrowImage;
    private GameObject rightSideBasketImage;
    private Button[] arrowButtons;
    private GameObject[] custButtons;
    private GameObject vehicleCur;
    private CustomizationForGame vehicleCustomizationForGame;
    private ItemLocker itemLocker;
    private Vehicle3DList vehicle3DList;
    private EngineCustomization engineCustomization;
    private Rotater rotateClass;
    private Text vehicleNameText;
    private MenuSystem menuSystem;

    private void Awake()
    {
        rightSideArrowImage = transform.Find("BottomMenuBar/ChooseOrBuyContainer/ChooseOrBuyButton/Arrow").gameObject;
        rightSideBasketImage = transform.Find("BottomMenuBar/ChooseOrBuyContainer/ChooseOrBuyButton/Basket").gameObject;
        // Holds one button; ShowItemLock toggles its interactivity and opacity.
        custButtons = new GameObject[1];
        custButtons[0] = transform.Find("VisualCustomizationContainer/VisualCustomizationButton").gameObject;

        arrowButtons = new Button[2];
        arrowButtons[0] = transform.Find("ArrowContainerRight").GetComponent<Button>();
        arrowButtons[1] = transform.Find("ArrowContainerLeft").GetComponent<Button>();

        vehicleNameText = GameObject.Find("MainCanvas/MainMenu/MotorbikeNameText").GetComponent<Text>();

        menuSystem = GetComponentInParent<MenuSystem>();

        // Called from Awake so the scene-dependent references exist before Start arranges the
        // vehicle.
        StartForAwake();
    }

    private void OnEnable()
    {
        // Arrows are re-enabled here because the choose and customization buttons disable them
        // when leaving for another screen.
        SetRightSideButtonText(isVehicleLocked());
        foreach (Button butt in arrowButtons)
        {
            butt.interactable = true;
        }
    }

    private void StartForAwake()
    {
        if (SceneManager.GetActiveScene().name == "MainMenu_Racer")
        {
            itemLocker = transform.GetComponent<ItemLocker>();
            rotateClass = GameObject.Find("Vehicle3DList").GetComponent<Rotater>();
            vehicle3DList = rotateClass.transform.GetChild(0).GetComponent<Vehicle3DList>();
            engineCustomization = transform.Find("VehicleCustomization/VehicleCustomization").GetComponent<EngineCustomization>();
        }
    }

    private void Start()
    {
        // Subscribed in every scene; BuyCar ignores confirmations whose menu type is not 0.
        PopUpMenu.instance.OnConfirmationClicked += BuyCar;

        if (SceneManager.GetActiveScene().name == "MainMenu_Racer")
        {
            VehicleArrangements();
        }
    }

    public bool isVehicleLocked()
    {
        // The key pads the car index to two digits, so index 3 reads "Vehicle03"; only a stored
        // value of exactly 1 counts as unlocked.
        if (SaveManager.GetUnlockValue(string.Format("Vehicle{0:D2}", GameManager.GetCarIndex())) == 1)
        {
            return false;
        }
        else
        {
            return true;
        }
    }

    public void ChangeIsRotateLocked(bool condition)
    {
        rotateClass.IsRotateLocked = condition;
    }

    private void ShowItemLock(bool condition)
    {
        itemLocker.ActivateTheLockItem(condition);
        // When locked, the customization button is disabled and drawn at half opacity.
        custButtons[0].GetComponent<Button>().interactable = !condition;
        custButtons[0].GetComponent<OpacitySetter>().SetOpacity(condition ? 0.5f : 1f);
    }

    public void UnlockVehicle()
    {
        SoundManagerWwise.instance.PlayEvent(SoundManagerWwise.car_unlock);
        SaveManager.SaveUnlockValue(string.Format("Vehicle{0:D2}", GameManager.GetCarIndex()), 1);
        ShowItemLock(false);
    }

    #region Right Side Button Text

    private void SetRightSideButtonText(bool condition)
    {
        //Change the image according to whether the vehicle is locked or not.
        rightSideArrowImage.SetActive(!condition);
        rightSideBasketImage.SetActive(condition);
    }

    #endregion


    #region Right,Left Arrow Button

    public void NextVehicle()
    {
        SoundManagerWwise.instance.PlayEvent(SoundManagerWwise.button_press);
        // The current model is hidden before the index moves, so only the new one is active after
        // VehicleArrangements.
        vehicle3DList.VehicleList[GameManager.VehicleCurIndex].SetActive(false);
        // Example: with five models, index 4 wraps to 0.
        if (GameManager.VehicleCurIndex == vehicle3DList.VehicleList.Length - 1)
        {
            GameManager.VehicleCurIndex = 0;
        }
        else
        {
            GameManager.VehicleCurIndex++;
        }
        VehicleArrangements();
    }

    public void PrevVehicle()
    {
        SoundManagerWwise.instance.PlayEvent(SoundManagerWwise.button_press);
        vehicle3DList.VehicleList[GameManager.VehicleCurIndex].SetActive(false);
        // Example: with five models, index 0 wraps to 4.
        if (GameManager.VehicleCurIndex == 0)
        {
            GameManager.VehicleCurIndex = vehicle3DList.VehicleList.Length - 1;
        }
        else
        {
            GameManager.VehicleCurIndex--;
        }
        VehicleArrangements();
    }

    #endregion

    public void VehicleArrangements()
    {
        vehicleCur = vehicle3DList.VehicleList[GameManager.VehicleCurIndex];
        vehicleCur.SetActive(true);
        // Cached so BuyCar and ChooseOrBuyVehicle use the price of the vehicle being shown.
        vehicleCustomizationForGame = vehicleCur.GetComponent<CustomizationForGame>();
        itemLocker.SetCoinsToUnlock(vehicleCur.GetComponent<CustomizationForGame>().vehiclePrice);

        ShowItemLock(isVehicleLocked());
        SetRightSideButtonText(isVehicleLocked());
        engineCustomization.InitializeCustomization(GameManager.GetCarIndex());

        NameSetter(vehicleCur.GetComponent<CustomizationForGame>().nameOfTheVehicle);
    }

    #region Buy Process

    public void BuyCar(int menuType)
    {
        if (menuType == 0)
        {
            // Menu type 0 is what ChooseOrBuyVehicle passes for a vehicle purchase. Checkout is
            // followed by saving the unlock and refreshing the buttons for the now unlocked
            // vehicle.
            PopUpMenu.instance.Checkout(vehicleCustomizationForGame.vehiclePrice);
            UnlockVehicle();
            SetRightSideButtonText(isVehicleLocked());
            engineCustomization.ReArrangeButtons();

            // The analytics call is made only when its delegate has been assigned.
            if (GarnorexAnalytics.Instance.LogSpendVirtualCurrency != null)
            {
                GarnorexAnalytics.Instance.LogSpendVirtualCurrency("Vehicle Purchase", string.Format("Vehicle{0:D2}", GameManager.GetCarIndex()), "-", "Coins", vehicleCustomizationForGame.vehiclePrice);
            }
        }
    }

    #endregion

    #region Visual Customization Button

    public void VisualCustomizationButtonAction()
    {
        foreach (Button butt in arrowButtons)
        {
            butt.interactable = false;
        }

        GameManager.MenuManager.ShowScreen(menuSystem.VisualCustomizationMenu);
    }

    #endregion

    #region Right Side Button

    public void ChooseOrBuyVehicle()
    {
        if (!isVehicleLocked())
        {
            foreach (Button butt in arrowButtons)
            {
                butt.interactable = false;
            }

            // The index is saved as the last played vehicle before the level screen opens.
            GameManager.SetCarIndex(GameManager.GetCarIndex());
            SaveManager.SaveLastPlayedVehicle(GameManager.GetCarIndex());
            GameManager.MenuManager.ShowScreen(menuSystem.LevelScreenMenu);
        }
        else
        {
            // Passing menu type 0 routes the popup's confirmation back to BuyCar.
            PopUpMenu.instance.BuyAction(vehicleCustomizationForGame.vehiclePrice, vehicleCur.GetComponent<CustomizationForGame>().nameOfTheVehicle, 0);
        }
        SoundManagerWwise.instance.PlayEvent(SoundManagerWwise.button_press);
    }

    #endregion

    public void NameSetter(string name)
    {
        vehicleNameText.text = name;
    }

    public GameObject VehicleCur
    {
        get
        {
            return vehicleCur;
        }

        set
        {
            vehicleCur = value;
        }
    }

    public Vehicle3DList Vehicle3DList
    {
        get
        {
            return vehicle3DList;
        }

        set
        {
            vehicle3DList = value;
        }
    }
}
