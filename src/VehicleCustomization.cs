/*
 * Drives the vehicle customization screen. For the current vehicle it fills a pooled grid with
 * paint or rim buttons, previews a picked item on the vehicle, and keeps a per-category price for
 * picks that are not yet unlocked. The right-side button shows Buy or Save depending on the basket
 * total. Save stores only unlocked picks. A non-zero total opens a pop-up, whose confirm event
 * (menu type 3) charges the total, unlocks a locked vehicle, and saves and unlocks every pick.
 * Unlock flags live under keys built from the vehicle index, the category number and the item
 * index.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class VehicleCustomization : MonoBehaviour {

    /// <summary>
    /// The numeric values double as category numbers in save keys and as slots in
    /// selectedItemIndexes and basketPrices: COLOR is 0 and RIM is 1.
    /// </summary>
    private enum CustomizationState
    {
        COLOR,
        RIM
    }
    private GameObject customizationElementContainer;
    private VehicleListManager vehicleListManager;

    private Button[] buttonList;
    
    private Text rightSideButtonText;

    [Header("Button Prefab")]
    public Transform buttonTransform;

    [Header("Pop-Ups")]
    private Text shoppingCartPriceText;

    /// <summary>
    /// Holds one price per category slot; a slot holds 0 when its picked item is already unlocked.
    /// </summary>
    private int[] basketPrices;
    private bool rectIsMoving;
    private GridLayoutGroup gridLayoutGroup;
    private RectTransform customizationListContainer;
    private Image[] customizationToggleImages;

    private int[] selectedItemIndexes;
    /// <summary>
    /// This is the vehicle's own price while it is locked, and 0 otherwise; it is added to every
    /// basket total.
    /// </summary>
    private int vehiclePriceForCust;

    private GameObject vehicle;
    private CustomizationForGame vehicleCustomizationForGame;

    private VehicleCameraControllerClass vehicleCameraController;

    private Button lastSelectedButton;

    private Image shoppingIcon;
    private Image saveIcon;

    private CustomizationState customizationState;


    private void Awake()
    {
        vehicleListManager = transform.parent.Find("MainMenu").GetComponent<VehicleListManager>();
        customizationElementContainer = transform.Find("CustomizationScrollRectangle/CustomizationElementContainer").gameObject;

        rightSideButtonText = transform.Find("BottomMenu/ChooseOrBuyButtonContainer/ChooseOrBuyButtonText").GetComponent<Text>();
        shoppingIcon = transform.Find("BottomMenu/ChooseOrBuyButtonContainer/ShoppingIcon").GetComponent<Image>();
        saveIcon = transform.Find("BottomMenu/ChooseOrBuyButtonContainer/SaveIcon").GetComponent<Image>();

        customizationListContainer = customizationElementContainer.GetComponent<RectTransform>();
        // The buttons are pooled once. CreateCustomizationButtons touches indexes up to 29, so the
        // pool must hold at least 30 active buttons here.
        buttonList = customizationElementContainer.GetComponentsInChildren<Button>() ;
        
        // Each pooled button gets its position as its CustomizationIndex, which later serves as
        // the item index.
        AssignButtonIndexes();

        gridLayoutGroup = customizationElementContainer.GetComponent<GridLayoutGroup>();

        shoppingCartPriceText = transform.Find("ShoppingCart/Price").GetComponent<Text>();

        // Six slots are allocated, and every per-slot loop runs over all six.
        selectedItemIndexes = new int[6];
        basketPrices = new int[6];
        rectIsMoving = false;

        customizationToggleImages = new Image[2];
        customizationToggleImages[0] = transform.Find("ButtonHolder/PaintButton/Pressed").GetComponent<Image>();
        customizationToggleImages[1] = transform.Find("ButtonHolder/RimButton/Pressed").GetComponent<Image>();

        customizationState = CustomizationState.COLOR;
    }

    void OnEnable()
    {
        // Without a current vehicle the screen keeps the state it had before.
        if(vehicleListManager.VehicleCur == null)
            return;
        vehicle = vehicleListManager.VehicleCur;
        vehicleCustomizationForGame = vehicle.GetComponent<CustomizationForGame>();
        vehicleCameraController = vehicle.GetComponent<VehicleCameraControllerClass>();

        for (int i = 0; i < selectedItemIndexes.Length; i++)
        {
            // Each slot starts from the saved item, so the preview opens on the saved look.
            selectedItemIndexes[i] = SaveManager.GetCustomizationItem(string.Format("VehicleVisual{0:D2}", GameManager.GetCarIndex()), i);
            basketPrices[i] = 0;
        }

        for (int i = 0; i < customizationToggleImages.Length; i++)
        {
            // The paint tab opens first, so its toggle is disabled and the rim toggle enabled.
            if (i == 0)
                customizationToggleImages[i].transform.parent.GetComponent<Button>().interactable = false;               
            else
                customizationToggleImages[i].transform.parent.GetComponent<Button>().interactable = true;                
        }
        // Buy is shown when the saved paint item has no unlock flag.
        SetRightSideButtonText(!isCustomizationItemUnlocked(SaveManager.GetCustomizationItem(string.Format("VehicleVisual{0:D2}",
            GameManager.GetCarIndex()), 0), CustomizationState.COLOR));

        ChangeCamera(0);
        // isStart true suppresses the spray sound when the screen opens.
        CreateCustomizationButtons(GetCustomizationState(0), true);
        
        // A locked vehicle adds its own price, so checking out also buys the vehicle.
        if(vehicleListManager.isVehicleLocked())
        {
            vehiclePriceForCust = vehicleCustomizationForGame.vehiclePrice;
            PopUpMenu.instance.SetVehicleNameForPopUp(I2.Loc.ScriptLocalization.Get("Motorbike") + string.Format(" {0:D2}", GameManager.VehicleCurIndex + 1));
        }
        else
        {
            vehiclePriceForCust = 0;
        }
        CalculateShoppingBasket();
    }

    private void Start()
    {
        // Subscribed once in Start; the handlers check state themselves.
        PopUpMenu.instance.OnConfirmationClicked += BuyCustomizationItem;
        GameManager.MenuManager.onGoBack += GoBackWithoutSaving;
    }

    private void AssignButtonIndexes()
    {
        for (int i = 0; i < buttonList.Length; i++)
        {
            buttonList[i].GetComponent<CustomizationIndex>().index = i;
        }
    }

    public void CreateCustomizationButtonsFromInt(int state)
    {
        for (int i = 0; i < customizationToggleImages.Length; i++)
        {
            if (state==i)
                customizationToggleImages[i].transform.parent.GetComponent<Button>().interactable = false;
            else
                customizationToggleImages[i].transform.parent.GetComponent<Button>().interactable = true;
        }

        CreateCustomizationButtons(GetCustomizationState(state), false);
    }

    /// <summary>
    /// This also moves the camera as a side effect; any index other than 1 means paint.
    /// </summary>
    private  CustomizationState GetCustomizationState(int index)
    {
        ChangeCamera(index);
        switch (index)
        {
            case 0:
                return CustomizationState.COLOR;
            case 1:
                return CustomizationState.RIM;
            default:
                return CustomizationState.COLOR;
        }
    }

    private void ChangeCamera(int index)
    {
        // A negative index restores the browsing camera when leaving. Index 0 frames the paint
        // view. Other values lock rotation and turn the vehicle to a fixed side angle for rims.
        if(index<0)
        {
            vehicleListManager.ChangeIsRotateLocked(false);
            CameraListManager.instance.MoveCamera(0, 1f);
        }
        else if (index == 0)
        {
            vehicleListManager.ChangeIsRotateLocked(false);
            CameraListManager.instance.MoveCamera(1, 1f);
        }
        else
        {
            vehicleListManager.ChangeIsRotateLocked(true);
            CameraListManager.instance.CurrentCameraIndex = -1;
            CameraListManager.instance.MoveCamera(3, 1f);
            CameraListManager.instance.Vehicle3DListChanger.MoveCamera(1 ,new Vector3(0, 0, 0), Quaternion.Euler(0, -115f, 0));
        }
    }

    private void CreateCustomizationButtons(CustomizationState state, bool isStart)
    {
        int buttonCount=0;
        switch(state)
        {
            case CustomizationState.COLOR:
                customizationState = CustomizationState.COLOR;
                buttonCount = vehicleCustomizationForGame.VehicleColorList.Count;
                if(!isStart)
                {
                    SoundManagerWwise.instance.PlayEvent(SoundManagerWwise.spray);
                } 
                break;
            case CustomizationState.RIM:
                customizationState = CustomizationState.RIM;
                buttonCount = vehicleCustomizationForGame.VehicleWheelOptionList.Count;
                SoundManagerWwise.instance.PlayEvent(SoundManagerWwise.rim_change);
                break;
            default:
                break;
        }

        // The list width is n*(170 + spacing) - spacing, e.g. 10 buttons with spacing 10 give
        // 1790, plus 40 padding.
        gridLayoutGroup.cellSize = new Vector2(170, 120);
        for (int i = 0; i < buttonCount; i++)
        {
            buttonList[i].gameObject.SetActive(true);
            ButtonSettings(ref buttonList[i], i, customizationState);
        }

        for (int i = buttonCount; i < 30; i++)
        {
            buttonList[i].gameObject.SetActive(false);
        }
        float listSize = buttonCount * (gridLayoutGroup.cellSize.x + gridLayoutGroup.spacing.x) - gridLayoutGroup.spacing.x;
        customizationListContainer.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, listSize + 40);
        // Shifting left by half the width centers the list; the second term is always zero.
        customizationListContainer.anchoredPosition = new Vector2(-listSize * 0.5f + 0 * (gridLayoutGroup.cellSize.x + gridLayoutGroup.spacing.x), 0);

        // Restarting by name keeps a single scroll window running after each rebuild.
        StopCoroutine("EnableScrollBriefly");
        StartCoroutine("EnableScrollBriefly");
    }

    public void CustomizationButtonAction(Button button)
    {
        // Clearing the previous frame means only one selection frame shows at a time.
        if(lastSelectedButton != null)
        {
            lastSelectedButton.transform.Find("SelectionFrame").GetComponent<Image>().enabled = false;
        }

        lastSelectedButton = button;

        // The enum value selects which slot the pick goes into.
        PreviewCustomizationItem((int)customizationState, button);
        button.transform.Find("SelectionFrame").GetComponent<Image>().enabled = true;
        // The basket slot for this category is repriced from the picked button's pooled index.
        SetCustomizationPrice(button.GetComponent<CustomizationIndex>().index, customizationState);
        SoundManagerWwise.instance.PlayEvent(SoundManagerWwise.button_press);
    }

    private void ButtonSettings(ref Button button, int index, CustomizationState state)
    {
        switch(state)
        {
            case CustomizationState.COLOR:
                button.transform.Find("ImageContainer").GetComponent<Image>().color = vehicleCustomizationForGame.VehicleColorList[index].color;
                button.transform.Find("ImageContainer").GetComponent<Mask>().enabled = false;
                button.transform.FindChild("ImageContainer/RimImage").gameObject.SetActive(false);
                break;
            case CustomizationState.RIM:
                GameObject rimImage = button.transform.FindChild("ImageContainer/RimImage").gameObject;
                rimImage.SetActive(true);
                rimImage.GetComponent<Image>().sprite = vehicleCustomizationForGame.GetVehicleWheelListItem(index).vehiclePartSprite;
                button.transform.Find("ImageContainer").GetComponent<Mask>().enabled = true;
                break;
            default:
                break;
        }

        if (!isCustomizationItemUnlocked(index, state))
        {
            button.transform.FindChild("CoinTextImageHolder").gameObject.SetActive(true);
            button.transform.FindChild("CoinTextImageHolder/CostText").GetComponent<Text>().text = string.Format("{0:0,0}", GetCustomizationItemPrice(index, state));
        } else
        {
            button.transform.FindChild("CoinTextImageHolder").gameObject.SetActive(false);
        }
        
    }

    private void PreviewCustomizationItem(int custItemId, Button button)
    {
        int custIndex = button.GetComponent<CustomizationIndex>().index;

        // Picking the item already selected changes nothing.
        if (custIndex == selectedItemIndexes[custItemId])
            return;

        selectedItemIndexes[custItemId] = custIndex;
        if (custItemId == 4)
        {
            if (custIndex == 0)
                customizationToggleImages[5].transform.parent.gameObject.SetActive(false);
            else
                customizationToggleImages[5].transform.parent.gameObject.SetActive(true);
        }
       // The vehicle model shows the new item immediately; nothing is saved yet.
       vehicleCustomizationForGame.LoadPreviousCustomizationItem(custItemId, selectedItemIndexes[custItemId]);
    }

    /// <summary>
    /// Lets the list scroll vertically for about one second after a rebuild, then locks it again.
    /// </summary>
    private IEnumerator EnableScrollBriefly()
    {
        StopCoroutine("WaitForRectangle");
        rectIsMoving = false;
        customizationListContainer.parent.GetComponent<ScrollRect>().vertical = true;
        // StartCoroutine runs WaitForRectangle up to its first yield immediately, so rectIsMoving
        // is already true when the loop below checks it.
        StartCoroutine("WaitForRectangle");
        while (rectIsMoving)
        {
            yield return null;
        }
        customizationListContainer.parent.GetComponent<ScrollRect>().vertical = false;

        yield return null;
    }

    private IEnumerator WaitForRectangle()
    {
        rectIsMoving = true;

        float timeTemp = 0;
        // It counts frame time until one second has passed.
        while (timeTemp < 1)
        {
            timeTemp += Time.deltaTime;
            yield return null;
        }

        rectIsMoving = false;
        yield return null;
    }

    private void SetCustomizationPrice(int index, CustomizationState state)
    {
        // Unlocked items cost nothing. The key is shared with isCustomizationItemUnlocked and
        // BuyCustomizationItem, e.g. vehicle 3, rim item 4 gives
        // "VehicleVisual03Customization-1--4".
        if (SaveManager.GetUnlockValue(string.Format("VehicleVisual{0:D2}", GameManager.GetCarIndex()) + "Customization-" + (int)state + "--" + index) == 1)
            basketPrices[(int)state] = 0;
        else
            basketPrices[(int)state] = GetCustomizationItemPrice(index, state);

        CalculateShoppingBasket();
    }

    private int GetCustomizationItemPrice(int index, CustomizationState state)
    {
        switch (state)
        {
            case CustomizationState.COLOR:
                return vehicleCustomizationForGame.VehicleColorList[index].price;

            case CustomizationState.RIM:
                return vehicleCustomizationForGame.GetVehicleWheelListItem(index).vehiclePartPrice;

            default:
                return 0;
        }
    }

    private int CalculateShoppingBasket()
    {
        // The total is the vehicle price plus every slot price, e.g. 5000 + 1200 + 0 = 6200.
        int basketPrice = vehiclePriceForCust;
        foreach (int i in basketPrices)
            basketPrice += i;
        
        if(basketPrice > 0)
        {
            SetRightSideButtonText(true);
            // The "0,0" format adds group separators, e.g. 12500 shows as 12,500 in English
            // cultures.
            shoppingCartPriceText.text = string.Format("{0:0,0}", basketPrice);
        }
        else
        {
            SetRightSideButtonText(false);
            shoppingCartPriceText.text = basketPrice.ToString();
        }

        return basketPrice;
    }

    private void SetRightSideButtonText(bool condition)
    {
        if(condition)
        {
            rightSideButtonText.text = I2.Loc.ScriptLocalization.Get("Buy");
            shoppingCartPriceText.transform.parent.gameObject.SetActive(true);
            shoppingIcon.enabled = true;
            saveIcon.enabled = false;
        }
        else
        {
            rightSideButtonText.text = I2.Loc.ScriptLocalization.Get("Save");
            shoppingCartPriceText.transform.parent.gameObject.SetActive(false);
            shoppingIcon.enabled = false;
            saveIcon.enabled = true;
        }
    }

    public void CheckoutShoppingBasket()
    {
        // When there is nothing to pay, the selection is saved and the screen closes.
        if(CalculateShoppingBasket() <= 0)
        {
            for (int i = 0; i < selectedItemIndexes.Length; i++)
            {
                // Only unlocked picks are stored, so a previewed locked item is never saved for
                // free.
                if(isCustomizationItemUnlocked(selectedItemIndexes[i], (CustomizationState)i))
                {
                    SaveManager.SaveCustomizationItem(string.Format("VehicleVisual{0:D2}", GameManager.GetCarIndex()), i, selectedItemIndexes[i]);
                }
            }
            vehicleListManager.VehicleArrangements();

            ChangeCamera(-1);
            GameManager.MenuManager.GoBack();
        } else
        {
            // The purchase itself happens in BuyCustomizationItem, once the pop-up raises its
            // confirmation event.
            PopUpMenu.instance.SetShoppingBasketText(basketPrices, vehiclePriceForCust, CalculateShoppingBasket());
        }        
    }

    public void BuyCustomizationItem(int menuType)
    {
        // The pop-up event is shared by several menus; only type 3 belongs to this screen.
        if (menuType == 3)
        {
            // Checkout receives the full total before the slot prices are cleared below.
            PopUpMenu.instance.Checkout(CalculateShoppingBasket());
            if (vehiclePriceForCust > 0)
                vehicleListManager.UnlockVehicle();

            for (int i = 0; i < selectedItemIndexes.Length; i++)
            {
                SaveManager.SaveCustomizationItem(string.Format("VehicleVisual{0:D2}", GameManager.GetCarIndex()), i, selectedItemIndexes[i]);
                // Every picked item gets an unlock flag, including ones that were already free.
                SaveManager.SaveUnlockValue(string.Format("VehicleVisual{0:D2}", GameManager.GetCarIndex())
                    + "Customization-" + i + "--" + selectedItemIndexes[i], 1);

                // Spending is logged only for slots that actually cost something.
                if (basketPrices[i] > 0 && GarnorexAnalytics.Instance.LogSpendVirtualCurrency != null)
                {
                    GarnorexAnalytics.Instance.LogSpendVirtualCurrency("Vehicle Customization", "Cust-" + i + "--" + selectedItemIndexes[i], "Vehicle " + GameManager.GetCarIndex(), "Coins", basketPrices[i]);
                }
                // Clearing the slots and the vehicle price brings the basket back to zero. The
                // grid then redraws without price tags.
                basketPrices[i] = 0;
            }

            vehiclePriceForCust = 0;
            CalculateShoppingBasket();
            CreateCustomizationButtons(customizationState, false);
        }
    }

    public void GoBackWithoutSaving()
    {
        // The back event fires for every menu, so this code acts only while this screen is active.
        if(isActiveAndEnabled)
        {
            ChangeCamera(-1);
            vehiclePriceForCust = 0;
            if (vehicleCustomizationForGame != null)
            {
                // Each slot is then reloaded with -1 instead of a selection index.
                vehicleListManager.VehicleArrangements();
                for (int i = 0; i < selectedItemIndexes.Length; i++)
                    vehicleCustomizationForGame.LoadPreviousCustomizationItem(i, -1);
            }
        }        
    }

    private bool isCustomizationItemUnlocked(int index, CustomizationState state)
    {
        // A stored value of 1 means unlocked; any other value counts as locked.
        if (SaveManager.GetUnlockValue(string.Format("VehicleVisual{0:D2}", GameManager.GetCarIndex()) + "Customization-" +
            (int)state + "--" + index) == 1)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
}
