/*
 * Drives the menu's upgrade bars for the selected vehicle: each CustomizationType child shows a
 * row of bars, a price and an increase button. A click stores the chosen custID and opens a
 * purchase popup of type 2. The popup's confirmation event calls IncreaseCustomizationLevel, which
 * charges the price, raises the level by one, saves it and updates that row. Levels run from -1,
 * meaning not bought, up to the per-vehicle cap in customizationMaxValues, indexed by vehicle and
 * custID.
 */
using SimpleTween;
using UnityEngine;
using UnityEngine.UI;

public class CustomizationForMenu : Customization
{
    private CustomizationType[] customizationTypes;
    private ItemLocker itemLocker;

    private VehicleListManager vehicleListManager;

    /// <summary>
    /// -1 means no pending purchase; set on click and reset after a confirmed purchase, so a later
    /// confirmation cannot buy again.
    /// </summary>
    private int clickedCustID;

    /// <summary>
    /// Rows are vehicle indexes 0 to 11 and columns are custIDs 0 to 3; a vehicle index beyond 11
    /// throws when indexed.
    /// </summary>
    private int[,] customizationMaxValues =
    {
        // Nippon Cyan
        {4, 4, 4, 5}, // resting-speed, acceleration, handling, boost
        // Scion Red
        {5, 5, 4, 5},
        // Camel Gold
        {4, 3, 4, 5},
        // Nishiki Blue
        {3, 4, 4, 5},
        // Voodoo Purple
        {5, 4, 4, 5},
        // Nienhausen
        {3, 4, 3, 5},
        // Wi'Battle Blue
        {4, 5, 4, 5},
        // Holster Push Pink
        {5, 5, 4, 5},
        // Holster Push Green
        {5, 4, 5, 5},
        // Street-Digital Orange
        {4, 4, 5, 5},
        // Street-Digital Glam
        {4, 4, 5, 5},
        // Grey & Grey
        {3, 2, 3, 5}
    };

    private void Awake()
    {
        // The VehicleListManager is expected two levels up the hierarchy.
        vehicleListManager = transform.parent.parent.GetComponent<VehicleListManager>();
        clickedCustID = -1;
        customizationTypes = GetComponentsInChildren<CustomizationType>();
        itemLocker = GameObject.Find("MainCanvas/MainMenu").GetComponent<ItemLocker>();
    }

    public void GoBackForCameraChange()
    {
        vehicleListManager.ChangeIsRotateLocked(false);

        // The vehicle whose carIndex is 11 sends the camera to position 1; every other vehicle
        // uses position 0.
        if (vehicleListManager.VehicleCur.GetComponent<CustomizationForGame>().carIndex != 11)
            CameraListManager.instance.MoveCamera(0, 1f);
        else
            CameraListManager.instance.MoveCamera(1, 1);
    }

    private void Start()
    {
        // Subscribing in Start means this menu reacts to every confirmation from the shared popup,
        // filtered by menuType in IncreaseCustomizationLevel.
        PopUpMenu.instance.OnConfirmationClicked += IncreaseCustomizationLevel;
        InitializeCustomization(GameManager.GetCarIndex());
    }

    public void OnIncreaseCustomizationClick(int custID)
    {
        SoundManagerWwise.instance.PlayEvent(SoundManagerWwise.button_press);
        clickedCustID = custID;
        // The third argument, 2, is the menu type that IncreaseCustomizationLevel checks for.
        PopUpMenu.instance.BuyAction(customizationTypes[custID].CustPrice, customizationTypes[custID].CustDescription, 2);
    }

    public void IncreaseCustomizationLevel(int menuType)
    {
        if (menuType == 2)
        {
            if (clickedCustID >= 0)
            {
                // Checkout uses the price of the current level, before the increment.
                PopUpMenu.instance.Checkout(customizationTypes[clickedCustID].CustPrice);
                custLevels[clickedCustID]++;

                // Saved under "Vehicle" plus a two-digit index, e.g. "Vehicle03", separate from
                // the "VehicleVisual" keys used for looks.
                SaveManager.SaveCustomizationItem("Vehicle" + string.Format("{0:D2}", curVehicleIndex), clickedCustID,
                    custLevels[clickedCustID]);
                IncreaseCustomizationLevelVisuals(clickedCustID);
                clickedCustID = -1;
            }
            else Debug.Log("Clicked Cust ID Error");
        }
    }

    public void DecreaseCustomizationLevel(int custID)
    {
        // The level is not checked against -1 or the cap before it is lowered and saved.
        custLevels[custID]--;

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

        // The bar at the new level index is filled, e.g. moving from level 1 to 2 fills bar 2.
        var bar = customizationTypes[custID].transform.Find("Bar").GetChild(custLevels[custID]).GetComponent<BarClass>();
        bar.Full.enabled = true;
        bar.Potential.enabled = false;

        // Level 0 here means the row just moved from -1, so the hidden bar group is shown and the
        // buy bar hidden.
        if (custLevels[custID] == 0)
        {
            bar.transform.parent.gameObject.SetActive(true);
            customizationTypes[custID].transform.Find("BuyBar").gameObject.SetActive(false);
        }

        SetPriceAndBuyButton(customizationTypes[custID]);
    }

    private void DecreaseCustomizationLevelVisuals(int custID)
    {
        // The bar one above the new level is the one just lost; it goes back to showing potential.
        var bar = customizationTypes[custID].transform.Find("Bar").GetChild(custLevels[custID] + 1)
            .GetComponent<BarClass>();
        bar.Full.enabled = false;
        bar.Potential.enabled = true;
    }

    public override void InitializeCustomization(int curVehicleIndex)
    {
        base.InitializeCustomization(curVehicleIndex);
        SetVisuals();
    }

    private void SetVisuals()
    {
        foreach (var t in customizationTypes)
        {
            var bars = t.transform.Find("Bar").GetComponentsInChildren<BarClass>();
            // A row at level -1 hides its bar group and shows the buy bar instead.
            if (custLevels[t.custID] < 0 && bars != null && bars.Length > 0)
            {
                bars[0].transform.parent.gameObject.SetActive(false);
                t.transform.Find("BuyBar").gameObject.SetActive(true);
            }

            // With level 1 and cap 4 across six bars, bars 0 and 1 are full, 2 to 4 show potential
            // and 5 shows nothing.
            for (var i = 0; i < bars.Length; i++)
            {
                if (i <= custLevels[t.custID])
                {
                    bars[i].Full.enabled = true;
                    bars[i].Potential.enabled = false;
                }
                else if (i <= customizationMaxValues[curVehicleIndex, t.custID])
                {
                    bars[i].Potential.enabled = true;
                    bars[i].Full.enabled = false;
                }
                else
                {
                    bars[i].Full.enabled = false;
                    bars[i].Potential.enabled = false;
                }
            }

            SetPriceAndBuyButton(t);
        }
    }

    private void SetPriceAndBuyButton(CustomizationType customType)
    {
        // Price grows with the cube of the level: level 0 costs 1000, level 1 costs 1250, level 2
        // costs 8 × 250 + 1000 = 3000; an unbought row costs 500.
        if (custLevels[customType.custID] >= 0)
            customType.CustPrice = (int) Mathf.Pow(custLevels[customType.custID], 3) * 250 + 1000;
        else
            customType.CustPrice = 500;

        customType.transform.Find("MoneyContainer/CoinText").GetComponent<Text>().text =
            customType.CustPrice.ToString();

        // At exactly the cap the button stops responding and its images fade to alpha 120; below
        // it they return to full opacity.
        if (custLevels[customType.custID] == customizationMaxValues[curVehicleIndex, customType.custID])
        {
            customType.IncreaseButton.GetComponent<Button>().interactable = false;

            var images = customType.IncreaseButton.transform.Find("Image-Mask").GetComponentsInChildren<Image>();
            foreach (var img in images)
            {
                img.color = new Color32(255, 255, 255, 120);
            }
        }
        else
        {
            customType.IncreaseButton.GetComponent<Button>().interactable = true;
            foreach (var img in customType.IncreaseButton.transform.Find("Image-Mask").GetComponentsInChildren<Image>())
                img.color = new Color32(255, 255, 255, 255);
        }
    }
}
