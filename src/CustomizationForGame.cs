/*
 * Applies a vehicle's saved look in a scene: body color and rim meshes, plus a way to restore its
 * glass materials. Awake runs the inherited setup for carIndex, passes the inherited custLevels
 * array to the VehicleEngine, and gathers the color list, rim list, body and glass material
 * instances and the two wheel transforms. Start then writes default item indexes and unlock flags
 * if this vehicle has none saved. After that, it loads each saved item through
 * LoadPreviousCustomizationItem, which can also be called later with an explicit index to preview
 * an item without storing it.
 */
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class CustomizationForGame : Customization
{
    #region Initial Indexes
    /// <summary>
    /// Slot 0 holds the body color index and slot 1 the rim option index, matching the switch cases
    /// in LoadPreviousCustomizationItem; the Inspector values serve as defaults saved on first run.
    /// </summary>
    [Header("Initial Indexes")]
    public int[] customizationItemIndexes = new int[2];
    #endregion

    #region Indicator values of locked items
    public bool isLocked = true;

    public string nameOfTheVehicle;

    public int vehiclePrice;
    #endregion

    #region Vehicle Parts
    private List<VehicleColor> vehicleColorList;
    private List<VehiclePart> vehicleWheelOptionList;

    private Transform vehicleBody;
    private List<Material> vehicleBodyMaterialList;

    /// <summary>
    /// Filled front wheel first, rear wheel second; rim option children are copied onto these by
    /// position, so child order must match.
    /// </summary>
    private List<Transform> vehicleCurWheelList = new List<Transform>();

    private List<Material> glassMaterialList;

    private Material emptyGlassMat;
    /// <summary>
    /// Copy of the first glass material taken in Awake, used by ActivateGlasses to restore every
    /// glass material.
    /// </summary>
    private Material initialGlassMat;
    #endregion

    #region Properties
    public int[] CustomizationItemIndexes
    {
        get => customizationItemIndexes;
    }

    public List<VehicleColor> VehicleColorList { get => vehicleColorList; set => vehicleColorList = value; }

    public List<VehiclePart> VehicleWheelOptionList
    {
        get => vehicleWheelOptionList;
        set => vehicleWheelOptionList = value;
    }
    #endregion

    /// <summary>
    /// Formatted with two digits in save keys, e.g. 3 gives "VehicleVisual03".
    /// </summary>
    public int carIndex;

    // ------------------------------------------------------------------------
    // Functions
    // ------------------------------------------------------------------------
    #region Unity
    private void Awake()
    {
        // The engine receives custLevels right after the inherited initialization for this
        // carIndex.
        InitializeCustomization(carIndex);
        SetVehicleEngineCustomizationIndexes();

        // Find the body and rims parts of the vehicle
        vehicleColorList = transform.Find("CustomizationFeatures/ColorList").GetComponent<ColorList>().colorList;
        vehicleWheelOptionList = transform.Find("CustomizationFeatures/RimList")
            .GetComponent<VehiclePartList>().vehiclePartList;

        vehicleBody = transform.Find("Visuals/Moto/Main/Body");

        var rear = transform.Find("Visuals/Moto/Main/Rear");
        var frontAxle = transform.Find("Visuals/Moto/Main/Steer/SteerAxle/FrontAxle");

        vehicleBodyMaterialList = new List<Material>();
        glassMaterialList = new List<Material>();

        // Search the vehicle's body materials
        SearchMaterialsInRendererList(vehicleBody.GetComponentsInChildren<Renderer>());
        SearchMaterialsInRendererList(rear.GetComponentsInChildren<Renderer>());
        SearchMaterialsInRendererList(frontAxle.GetComponentsInChildren<Renderer>());

        if (glassMaterialList.Count > 0)
        {
            initialGlassMat = new Material(glassMaterialList[0]);
        }

        CreateCurWheelList();
    }

    /// <summary>
    /// Sorts material instances into body materials, matched by exact name, and glass materials,
    /// matched by any name containing "Glasses"; other materials are ignored.
    /// </summary>
    private void SearchMaterialsInRendererList(Renderer[] renderers)
    {
        for (var j = 0; j < renderers.Length; j++)
        {
            foreach (var material in renderers[j].materials)
            {
                // Renderer.materials returns per-renderer instances, which Unity names with an "
                // (Instance)" suffix, so the match includes it.
                if (material.name == "VehicleBodyColor (Instance)")
                {
                    vehicleBodyMaterialList.Add(material);
                }
                else if (material.name.Contains("Glasses"))
                {
                    glassMaterialList.Add(material);
                }
            }
        }
    }

    private void Start()
    {
        // Unlock initial customization items of the vehicle if they are not unlocked
        // We check customizationtem0-0 because it is certain that every vehicle has that cust things
        if (!ObscuredPrefs.HasKey(string.Format("VehicleVisual{0:D2}", carIndex) + "Customization-" + 0 + "--" +
                                  customizationItemIndexes[0] + "Unlocked"))
        {
            for (var i = 0; i < customizationItemIndexes.Length; i++)
            {
                SaveManager.SaveCustomizationItem(string.Format("VehicleVisual{0:D2}", carIndex), i,
                    customizationItemIndexes[i]);
                SaveManager.SaveUnlockValue(string.Format("VehicleVisual{0:D2}", carIndex) + "Customization-" + i +
                                            "--" + customizationItemIndexes[i],
                    1);
            }
        }

        // Calls without an index, so each slot's value is read back from the save into
        // customizationItemIndexes and applied.
        for (var i = 0; i < customizationItemIndexes.Length; i++)
        {
            LoadPreviousCustomizationItem(i);
        }
    }
    #endregion

    /// <summary>
    /// Copies the stored initial properties onto each glass material; with no glass found,
    /// initialGlassMat stays null and the list is empty, so nothing happens.
    /// </summary>
    public void ActivateGlasses()
    {
        if (glassMaterialList.Count > 0)
        {
            foreach (var m in glassMaterialList)
            {
                m.CopyPropertiesFromMaterial(initialGlassMat);
            }
        }
    }

    /// <summary>
    /// Applies the saved steering setting and hands the engine the inherited custLevels array.
    /// </summary>
    private void SetVehicleEngineCustomizationIndexes()
    {
        var vehicleEngine = GetComponent<VehicleEngine>();
        vehicleEngine.RefreshSteeringMult(SaveManager.GetSteeringSetting());
        vehicleEngine.CustomizationIndexes = custLevels;
    }

    private void CreateCurWheelList()
    {
        // Register wheels of the current car created in the scene
        vehicleCurWheelList.Add(transform.Find("Visuals/Moto/Main/Steer/SteerAxle/FrontAxle/WheelFront"));
        vehicleCurWheelList.Add(transform.Find("Visuals/Moto/Main/Rear/WheelBack"));
    }

    /// <summary>
    /// A negative index, the default, loads the saved index and stores it in
    /// customizationItemIndexes; a non-negative index is applied directly without changing the
    /// stored indexes or the save.
    /// </summary>
    public void LoadPreviousCustomizationItem(int custItemId, int index = -1)
    {
        var tempIndex = index;

        #region Set the color and wheel indexes if index parameter is negative
        if (tempIndex < 0)
        {
            customizationItemIndexes[custItemId] =
                SaveManager.GetCustomizationItem(string.Format("VehicleVisual{0:D2}", carIndex), custItemId);
            tempIndex = customizationItemIndexes[custItemId];
        }
        #endregion

        Transform wheel = null;
        switch (custItemId)
        {
            case 0: // Change Color
                // Every collected body material instance gets the same color, so all body parts
                // change together.
                foreach (var mat in vehicleBodyMaterialList)
                {
                    mat.color = vehicleColorList[tempIndex].color;
                }

                break;
            case 1: // Change Rims

                // Each child of the chosen rim option is cloned, its mesh copied onto the current
                // wheel at the same position, and the clone destroyed; e.g. child 0 goes to the
                // front wheel and child 1 to the rear.
                for (var i = 0; i < vehicleWheelOptionList[tempIndex].transform.childCount; i++)
                {
                    wheel = Instantiate(vehicleWheelOptionList[tempIndex].transform.GetChild(i));
                    vehicleCurWheelList[i].GetComponent<MeshFilter>().mesh =
                        Instantiate(wheel.GetComponent<MeshFilter>().mesh);
                    Destroy(wheel.gameObject);
                }

                break;
        }
    }

    /// <summary>
    /// Plain list lookup; an index outside the list throws ArgumentOutOfRangeException.
    /// </summary>
    public VehiclePart GetVehicleWheelListItem(int index)
    {
        return vehicleWheelOptionList[index];
    }
}
