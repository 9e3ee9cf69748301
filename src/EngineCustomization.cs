/*
 * Runs engine stat upgrades shown as fill bars on a 0 to 300 scale. A click stores the custID and
 * opens purchase popup type 2. On confirmation, IncreaseCustomizationLevel charges the current
 * price, raises the stat by a step sized from the remaining gap to that vehicle's cap, saves it
 * and animates the row. SetVisuals redraws every row from empty on each initialization, and
 * SetPriceAndBuyButton decides whether a row offers a purchase, shows a check at the cap, or hides
 * both when the vehicle is locked.
 */
using SimpleTween;
using UnityEngine;
using UnityEngine.UI;

public class EngineCustomization : Customization
{
    private int increaseAmount;
    private CustomizationType[] customizationTypes;
    private VehicleListManager vehicleListManager;
    private int clickedCustID;
    /// <summary>
    /// Divisor that turns stat values into bar fill amounts, e.g. 210 / 300 = 0.7.
    /// </summary>
    private float customizationMaxLimit = 300f;

    /// <summary>
    /// Rows are vehicle indexes 0 to 14 and columns custIDs 0 to 3; values are the stat caps on the
    /// 0 to 300 scale.
    /// </summary>
    private int[,] customizationMaxValues =
    {
        // Nippon Cyan 
        {210, 240, 200, 180}, // resting-speed, acceleration, handling, boost
        // Scion Red
        {270, 280, 270, 280},
        // Camel Gold
        {300, 300, 300, 300},
        // Nishiki Blue
        {300, 300, 300, 300},
        // Voodoo Purple
        {240, 260, 220, 200},
        // Nienhausen
        {180, 220, 160, 120},
        // Wi'Battle Blue
        {300, 300, 300, 300},
        // Holster Push Pink
        {240, 240, 260, 220},
        // Holster Push Green
        {180, 220, 200, 100},
        // Street-Digital Orange
        {150, 160, 180, 80},
        // Street-Digital Glam
        {210, 260, 220, 100},

        // Grey & Grey
        {180, 240, 160, 150},

        //Mavi - Gri
        {240, 240, 180, 140},

        //Bull red
        {240, 260, 240, 280},

        //Hummell Gold
        {90, 100, 80, 30}
    };

    private void Awake()
    {
        // Replaced by CalculateIncreaseAmount before every increase or decrease.
        increaseAmount = 30;
        vehicleListManager = transform.parent.parent.GetComponent<VehicleListManager>();
        clickedCustID = -1;
        customizationTypes = GetComponentsInChildren<CustomizationType>();
    }

    private void Start()
    {
        PopUpMenu.instance.OnConfirmationClicked += IncreaseCustomizationLevel;
        InitializeCustomization(GameManager.GetCarIndex());
    }

    public void OnIncreaseCustomizationClick(int custID)
    {
        SoundManagerWwise.instance.PlayEvent(SoundManagerWwise.button_press);
        clickedCustID = custID;
        PopUpMenu.instance.BuyAction(customizationTypes[custID].CustPrice, customizationTypes[custID].CustDescription, 2);
    }

    public void IncreaseCustomizationLevel(int menuType)
    {
        if (menuType == 2)
        {
            if (clickedCustID >= 0)
            {
                // The charged price is the one computed for the level before this increase.
                PopUpMenu.instance.Checkout(customizationTypes[clickedCustID].CustPrice);
                CalculateIncreaseAmount(clickedCustID);

                custLevels[clickedCustID] += increaseAmount;

                SaveManager.SaveCustomizationItem("Vehicle" + string.Format("{0:D2}", curVehicleIndex), clickedCustID,
                    custLevels[clickedCustID]);
                IncreaseCustomizationLevelVisuals(clickedCustID);
                clickedCustID = -1;
            }
            else Debug.Log("Clicked Cust ID Error");
        }
    }

    private void CalculateIncreaseAmount(int custID)
    {
        // The step depends on the gap to the cap: 40 or less closes it, 41 to 90 gives 30, larger
        // gaps give (gap / 25) in integer division times 10. With cap 210 from 0: gap 210 gives
        // 80, gap 130 gives 50, gap 80 gives 30, gap 50 gives 30, gap 20 gives 20, ending exactly
        // at 210.
        var diff = customizationMaxValues[curVehicleIndex, custID] - custLevels[custID];
        if (diff <= 40)
            increaseAmount = diff;
        else if (diff <= 90)
            increaseAmount = 30;
        else
            increaseAmount = Mathf.FloorToInt(diff / 25) * 10;
    }

    public void DecreaseCustomizationLevel(int custID)
    {
        // The decrease step is recomputed from this item's current gap, so it need not equal the
        // step of the last purchase.
        CalculateIncreaseAmount(custID);

        custLevels[custID] -= increaseAmount;

        SaveManager.SaveCustomizationItem("Vehicle" + string.Format("{0:D2}", curVehicleIndex), custID,
            custLevels[custID]);
        DecreaseCustomizationLevelVisuals(custID);
    }

    private void IncreaseCustomizationLevelVisuals(int custID)
    {
        if (GarnorexAnalytics.Instance.LogSpendVirtualCurrency != null)
            GarnorexAnalytics.Instance.LogSpendVirtualCurrency(
                "Engine Upgrade",
                "Cust" + custID + " - Level" + custLevels[custID],
                "Vehicle" + curVehicleIndex,
                "Coins",
                customizationTypes[custID].CustPrice
            );

        // The potential bar is set at once to the cap, while the fill animates over one second to
        // the new level.
        customizationTypes[custID].BarPotential.fillAmount =
            customizationMaxValues[curVehicleIndex, custID] / customizationMaxLimit;
        SimpleTweener.AddTween(() => customizationTypes[custID].BarFill.fillAmount,
                x => customizationTypes[custID].BarFill.fillAmount = x, custLevels[custID] / customizationMaxLimit, 1f)
            .Ease(Easing.EaseLinear);
        customizationTypes[custID].IndicatorText.text =
            custLevels[custID] + " / " + customizationMaxValues[curVehicleIndex, custID];
        SetPriceAndBuyButton(customizationTypes[custID]);
    }

    private void DecreaseCustomizationLevelVisuals(int custID)
    {
        SimpleTweener.AddTween(() => customizationTypes[custID].BarPotential.fillAmount,
                x => customizationTypes[custID].BarPotential.fillAmount = x,
                customizationMaxValues[curVehicleIndex, custID] / customizationMaxLimit, 0.75f)
            .Ease(Easing.EaseLinear);
        SimpleTweener.AddTween(() => customizationTypes[custID].BarFill.fillAmount,
                x => customizationTypes[custID].BarFill.fillAmount = x, custLevels[custID] / customizationMaxLimit, 1f)
            .Ease(Easing.EaseLinear);
        customizationTypes[custID].IndicatorText.text =
            custLevels[custID] + " / " + customizationMaxValues[curVehicleIndex, custID];
    }

    public override void InitializeCustomization(int curVehicleIndex)
    {
        base.InitializeCustomization(curVehicleIndex);
        SetVisuals();
    }

    private void SetVisuals()
    {
        foreach (var customType in customizationTypes)
        {
            // Both fills restart at zero, so each initialization animates bars up from empty:
            // potential over 0.75 seconds, fill over one second.
            customizationTypes[customType.custID].BarFill.fillAmount = 0;
            customizationTypes[customType.custID].BarPotential.fillAmount = 0;

            SimpleTweener.AddTween(() => customizationTypes[customType.custID].BarPotential.fillAmount,
                    x => customizationTypes[customType.custID].BarPotential.fillAmount = x,
                    customizationMaxValues[curVehicleIndex, customType.custID] / customizationMaxLimit, 0.75f)
                .Ease(Easing.EaseLinear);
            SimpleTweener.AddTween(() => customizationTypes[customType.custID].BarFill.fillAmount,
                    x => customizationTypes[customType.custID].BarFill.fillAmount = x,
                    custLevels[customType.custID] / customizationMaxLimit, 1f)
                .Ease(Easing.EaseLinear);
            customizationTypes[customType.custID].IndicatorText.text =
                custLevels[customType.custID] + " / " + customizationMaxValues[curVehicleIndex, customType.custID];

            SetPriceAndBuyButton(customType);
        }
    }

    /// <summary>
    /// Recomputes price and button state for every row without restarting the bar animations,
    /// picking up the vehicle's current lock state.
    /// </summary>
    public void ReArrangeButtons()
    {
        foreach (var customType in customizationTypes)
        {
            SetPriceAndBuyButton(customType);
        }
    }

    private void SetPriceAndBuyButton(CustomizationType customType)
    {
        // The cast applies to the cube, then integer division by 2000: level 100 costs 1,000,000 /
        // 2000 + 150 = 650, and level 210 costs 9,261,000 / 2000 + 150 = 4780; an unbought row
        // costs 500.
        if (custLevels[customType.custID] >= 0)
            customType.CustPrice = (int) Mathf.Pow(custLevels[customType.custID], 3) / 2000 + 150;
        else
            customType.CustPrice = 500;

        customType.transform.Find("IncreaseButton/MoneyContainer/CoinText").GetComponent<Text>().text =
            customType.CustPrice.ToString();

        // A locked vehicle hides both the button and the check mark, whatever the level.
        if (vehicleListManager.isVehicleLocked())
        {
            customType.IncreaseButton.SetActive(false);
            customType.CheckedImage.SetActive(false);
        }
        else if (custLevels[customType.custID] >= customizationMaxValues[curVehicleIndex, customType.custID])
        {
            customType.IncreaseButton.SetActive(false);
            customType.CheckedImage.SetActive(true);
        }
        else
        {
            customType.IncreaseButton.SetActive(true);
            customType.CheckedImage.SetActive(false);
        }
    }
}
