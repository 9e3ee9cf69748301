/*
 * Displays the selected vehicle's upgrade bars read-only, using the same bar rules and per-vehicle
 * caps as the purchase menu but without prices or buttons. Start draws them once, and each later
 * enable redraws them for the vehicle GameManager currently reports.
 */
using SimpleTween;
using UnityEngine;

public class CustomizationForMenuVisuals : Customization
{
    private CustomizationType[] customizationTypes;

    /// <summary>
    /// Skips the first OnEnable, since Start performs the first draw.
    /// </summary>
    private bool hasBeenEnabled;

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
        customizationTypes = GetComponentsInChildren<CustomizationType>();
    }

    private void OnEnable()
    {
        if (hasBeenEnabled)
            InitializeCustomization(GameManager.GetCarIndex());
        hasBeenEnabled = true;
    }

    private void Start()
    {
        InitializeCustomization(GameManager.GetCarIndex());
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
            // Bars up to the level are full, bars up to the vehicle's cap show potential, and any
            // bars above the cap are blank; a level of -1 leaves no bar full.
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
        }
    }
}
