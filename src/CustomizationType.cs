/*
 * Caches one upgrade row's child UI parts by fixed child paths and holds its ID, price and
 * description for the customization menus.
 */
using UnityEngine;
using UnityEngine.UI;

public class CustomizationType : MonoBehaviour
{
    /// <summary>
    /// Used as an index into custLevels and the cap tables, so it must match the row's position in
    /// those arrays.
    /// </summary>
    public int custID;

    private int custPrice;
    public string custName;
    private string custDescription;

    private GameObject increaseButton;

    private GameObject checkedImage;

    private Image barPotential;
    private Image barFill;

    private Text indicatorText;

    private void Awake()
    {
        checkedImage = transform.Find("CheckedImage").gameObject;
        increaseButton = transform.Find("IncreaseButton").gameObject;
        barFill = transform.Find("Bar/BarFill").GetComponent<Image>();
        barPotential = transform.Find("Bar/BarPotential").GetComponent<Image>();
        indicatorText = transform.Find("IndicatorText").GetComponent<Text>();

        // Combines the row's label text with the localized "Customisation Item" string, separated
        // by a space, for the purchase popup.
        custDescription = transform.Find("CustomizationText").GetComponent<Text>().text + " " +
                          I2.Loc.ScriptLocalization.Get("Customisation Item");
    }

    public int CustPrice
    {
        get => custPrice;
        // Written by the menus' SetPriceAndBuyButton each time a row is refreshed.
        set => custPrice = value;
    }

    public Image BarFill
    {
        get => barFill;
        set => barFill = value;
    }

    public GameObject CheckedImage
    {
        get => checkedImage;
    }

    public Text IndicatorText
    {
        get => indicatorText;
        set => indicatorText = value;
    }

    public Image BarPotential
    {
        get => barPotential;
        set => barPotential = value;
    }

    public string CustDescription => custDescription;
    public GameObject IncreaseButton => increaseButton;
}
