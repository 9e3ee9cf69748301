/*
 * Singleton popup screen with several child panels: purchase, insufficient coins, quit, rate and
 * reward. Each opener shows the screen through menuSystem, enables one panel and sets
 * isPopUpActive. A purchase starts with BuyAction or SetShoppingBasketText, which store a purchase
 * type code. The confirm button then calls OnConfirmation, which passes that code to
 * OnConfirmationClicked. The matching subscriber calls Checkout to deduct coins, hide the screen
 * and reset the code to -1. Hide turns every panel off.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class PopUpMenu : MenuScreen
{
    public static PopUpMenu instance;

    private GameObject popUpParent;
    private GameObject popUpForPurchase, popUpForQuit, popUpNotEnoughFunds, popUpForReward;
    private GameObject basket;
    private GameObject onlyOneItem;
    private GameObject popUpForRateTheApp;
    private Text coinsToUnlockText, explanationText;
	private string shopingCartText;
    private Text popUpTotalPrice;
    private MenuSystem menuSystem;
    private int purchasedItemType;
    private bool isPopUpActive;

    /// <summary>
    /// Every subscriber receives every confirmation, so each one filters on the type code it is
    /// given.
    /// </summary>
    public Action<int> OnConfirmationClicked { get; set; }

    public bool IsPopUpActive { get { return isPopUpActive; } }
    /// <summary>
    /// instance must be set before Initialization, which writes through it.
    /// </summary>
    protected override void Awake()
    {
        instance = this;
        Initialization();
        base.Awake();
        menuSystem = GetComponentInParent<MenuSystem>();
    }

    public void QuitPopUpApprove()
    {
        Application.Quit();
    }

    public override void Show(float fade, MenuScreen.TransitionDirection direction, SimpleTween.Callback callback)
    {
        base.Show(fade, direction, callback);
    }
    public void Hide()
    {
        // Panels are switched off first, then the screen fades out over 0.3 seconds.
        CancelPopUp();
        base.Hide(0.3f, MenuScreen.TransitionDirection.Back, null);
        isPopUpActive = false;
    }

    public void ActivateQuitPopUp()
    {
        menuSystem.PopUpMenu.Show(0.3f, MenuScreen.TransitionDirection.Forward, null);
        popUpForQuit.SetActive(true);
        isPopUpActive = true;
    }

    public void ActivatePopUpForRate()
    {
        menuSystem.PopUpMenu.Show(0.3f, MenuScreen.TransitionDirection.Forward, null);
        popUpForRateTheApp.SetActive(true);
        isPopUpActive = true;
    }

    public void ActivateRewardPopUp()
    {
        menuSystem.PopUpMenu.Show(0.3f, MenuScreen.TransitionDirection.Forward, null);
        popUpForReward.SetActive(true);
        isPopUpActive = true;
    }
    public void QuitRewardPopUp()
    {
        Hide();
        if (GarnorexAnalytics.Instance.LogEarnVirtualCurrency != null)
        {
            // Both the logged amount and the amount added to the balance are 3000 * 10 = 30000
            // coins.
            GarnorexAnalytics.Instance.LogEarnVirtualCurrency("Reward", "Update Reward", "Coins", 3000 * 10);
        }
        SaveManager.AddCoins(3000 * 10);
    }

   private void Initialization()
    {
        // Drops any earlier handlers; subscribers register after this runs.
        OnConfirmationClicked = null;

        popUpForPurchase = transform.Find("PopUpPurchase").gameObject;
        popUpNotEnoughFunds = transform.Find("PopUpInsufficientCoins").gameObject;
        popUpForQuit = transform.Find("PopUpForQuit").gameObject;
        popUpForRateTheApp = transform.Find("PopUpRateUs").gameObject;
        popUpForReward = transform.Find("PopUpReward").gameObject;
        onlyOneItem = popUpForPurchase.transform.FindChild("PopUpFrame/OnlyOneItem").gameObject;
        coinsToUnlockText = onlyOneItem.transform.Find("OnlyOneItem2/MoneyContainer/CoinsToUnlockText").GetComponent<Text>();
        explanationText = onlyOneItem.transform.Find("OnlyOneItem2/Image/ItemText").GetComponent<Text>();
        basket = popUpForPurchase.transform.FindChild("PopUpFrame/Basket").gameObject;
        popUpTotalPrice = basket.transform.FindChild("PopUpTotalMoneyContainer/CoinsToUnlockText").GetComponent<Text>();
        isPopUpActive = false;
        // -1 means no purchase is pending.
        instance.purchasedItemType = -1;
    }
	public void OnConfirmation()
	{
        // With no handler registered, confirming does nothing.
        if(instance.OnConfirmationClicked!=null)
        instance.OnConfirmationClicked(instance.purchasedItemType);
	}

    public void CancelPopUp()
    {
        // An exception while deactivating is logged rather than rethrown, so Hide still goes on to
        // fade the screen.
        try
        {
            popUpForPurchase.SetActive(false);
            popUpNotEnoughFunds.SetActive(false);
            popUpForQuit.SetActive(false);
            popUpForReward.SetActive(false);
            popUpForRateTheApp.SetActive(false);
        }
        catch (Exception e)
        {
           Debug.Log(e);
        }
    }

    public void Checkout(int price)
    {
			// No balance check happens here; the purchase panel is only shown by BuyAction or
			// SetShoppingBasketText after HasSufficientCoins passed.
			SaveManager.DecreaseCoins(price);
            Hide();
			instance.purchasedItemType = -1;
    }

    public void BuyAction(int price, string item, int purchasedItemType)
    {
        // The code is stored and the layout chosen before any panel is shown.
        instance.SetPurchasedItemType(purchasedItemType);

        menuSystem.PopUpMenu.Show(0.3f, MenuScreen.TransitionDirection.Forward, null);
        isPopUpActive = true;
        if (SaveManager.HasSufficientCoins(price))
        {
            popUpForPurchase.SetActive(true);
            // Custom format "0,0" adds group separators, e.g. 12500 becomes "12,500" in a culture
            // using commas.
            coinsToUnlockText.text = string.Format("{0:0,0}", price);
            explanationText.text = item;
        }
        else
        {
            // The purchase panel stays off, so no confirmation can start from this call.
            popUpNotEnoughFunds.SetActive(true);

        }
    }

    private void SetPurchasedItemType(int purchasedItemType)
    {
        // Type 3 selects the multi-line basket layout; every other type uses the single-item
        // layout.
        if (purchasedItemType == 3)
        {
            instance.basket.SetActive(true);
            instance.onlyOneItem.SetActive(false);
        }
        else
        {
            instance.basket.SetActive(false);
            instance.onlyOneItem.SetActive(true);
        }
        instance.purchasedItemType = purchasedItemType;
    }
    public void SetVehicleNameForPopUp(string name)
    {
        basket.transform.Find("TopInfoContainer/VehicleContainer/HeaderText").GetComponent<Text>().text = name;
    }

    public void SetShoppingBasketText(int[] itemPrices, int vehiclePrice, int totalPrice)
    {
        // Forces the basket layout and sets the pending code to 3.
        SetPurchasedItemType(3);

        menuSystem.PopUpMenu.Show(0.3f, MenuScreen.TransitionDirection.Forward, null);
        isPopUpActive = true;
        if (SaveManager.HasSufficientCoins(totalPrice))
        {
            popUpForPurchase.SetActive(true);
            Transform topInfoContainer = basket.transform.Find("TopInfoContainer");
            // Child 0 of TopInfoContainer is the vehicle row; a price of 0 or less hides it.
            if (vehiclePrice > 0 )
            {
                Transform panelInfoObj = topInfoContainer.GetChild(0);
                panelInfoObj.Find("PriceText").GetComponent<Text>().text = string.Format("{0:0,0}", vehiclePrice);
                panelInfoObj.gameObject.SetActive(true);
            }

            else
                topInfoContainer.GetChild(0).gameObject.SetActive(false);
            // Child i maps to itemPrices[i - 1], so itemPrices needs at least childCount - 1
            // entries. With 3 children and {0, 500}, child 1 is hidden and child 2 shows "500".
            for (int i = 1; i < topInfoContainer.childCount; i++)
            {
                if (itemPrices[i - 1] > 0)
                {
                    Transform panelInfoObj = topInfoContainer.GetChild(i);
                    panelInfoObj.Find("PriceText").GetComponent<Text>().text = string.Format("{0:0,0}", itemPrices[i - 1]);
                    panelInfoObj.gameObject.SetActive(true);
                }
                else
                    topInfoContainer.GetChild(i).gameObject.SetActive(false);
            }
            // The total is written separately from the rows, so it is not recomputed from them.
            popUpTotalPrice.text = string.Format("{0:0,0}", totalPrice);
        }
        else
        {
            popUpNotEnoughFunds.SetActive(true);
        }
    }
}
