using UnityEngine;

// The vehicles: one builder serves the menu's vehicle stand and the race's VehiclePrefabs/VehicleNN.
public static class VehicleLayout
{
    // Vehicle ids (CustomizationForGame.carIndex, rows of the upgrade tables); 11 is the wide one,
    // the truck that TruckSpecial shows from camera position 1.
    public static readonly int[] Ids = { 0, 1, 11 };

    // GameManager.vehicleListSize: PlayerControl loads VehicleNN for any saved id below it.
    public const int ListSize = 12;

    static readonly string[] names = { "Nippon Cyan", "Scion Red", "Grey & Grey" };
    static readonly int[] prices = { 0, 5000, 12000 };
    static readonly Color32[][] colours = {
        new[] { new Color32 (0, 200, 220, 255), new Color32 (200, 30, 30, 255), new Color32 (20, 20, 20, 255) },
        new[] { new Color32 (200, 30, 30, 255), new Color32 (240, 240, 240, 255) },
        new[] { new Color32 (128, 128, 128, 255), new Color32 (60, 60, 60, 255), new Color32 (240, 200, 0, 255) }
    };
    static readonly int[] colourPrices = { 0, 300, 800 };
    static readonly int[] rimPrices = { 0, 400 };

    public static void Register ()
    {
        foreach (int id in Ids) {
            int index = id;
            EngineHost.RegisterPrefab (string.Format ("VehiclePrefabs/Vehicle{0:D2}", index), () => Build (index));
        }
    }

    // A whole vehicle of the given id; the race parts come from VehicleRaceParts.
    public static GameObject Build (int index)
    {
        int n = System.Array.IndexOf (Ids, index);
        var vehicle = new GameObject (string.Format ("Vehicle{0:D2}", index));

        // CustomizationForGame reads the engine in its Awake, so both sit on the root.
        vehicle.AddComponent<VehicleEngine> ();
        var customization = vehicle.AddComponent<CustomizationForGame> ();
        customization.carIndex = index;
        customization.nameOfTheVehicle = names [n];
        customization.vehiclePrice = prices [n];
        // Six slots, as VehicleCustomization keeps six (0 paint, 1 rim, the rest unused).
        customization.customizationItemIndexes = new int[6];
        if (index == 11)
            vehicle.AddComponent<TruckSpecial> ();

        // Every direct child of Body has a Renderer (PlayerControl reads their brake lights).
        LayoutKit.Renderer (vehicle, "Visuals/Moto/Main/Body/BodyMesh", "VehicleBodyColor", "BrakeLights");
        Wheel (vehicle, "Visuals/Moto/Main/Steer/SteerAxle/FrontAxle/WheelFront");
        Wheel (vehicle, "Visuals/Moto/Main/Rear/WheelBack");

        var colourList = LayoutKit.Add<ColorList> (vehicle, "CustomizationFeatures/ColorList");
        for (int i = 0; i < colours [n].Length; i++)
            colourList.colorList.Add (new VehicleColor (colours [n] [i], colourPrices [i]));

        // Each rim option holds one mesh a wheel: front, then back.
        var rimList = LayoutKit.Add<VehiclePartList> (vehicle, "CustomizationFeatures/RimList");
        for (int i = 0; i < rimPrices.Length; i++) {
            var rim = LayoutKit.Add<VehiclePart> (rimList.gameObject, "Rim" + i);
            rim.vehiclePartPrice = rimPrices [i];
            LayoutKit.Add<MeshFilter> (rim.gameObject, "Front").sharedMesh = new Mesh { name = "Rim" + i };
            LayoutKit.Add<MeshFilter> (rim.gameObject, "Back").sharedMesh = new Mesh { name = "Rim" + i };
            rim.gameObject.SetActive (false);
            rimList.vehiclePartList.Add (rim);
        }

        VehicleRaceParts.Add (vehicle, index);
        return vehicle;
    }

    static void Wheel (GameObject vehicle, string path)
    {
        LayoutKit.Renderer (vehicle, path, "Tyre");
        LayoutKit.Add<MeshFilter> (vehicle, path).sharedMesh = new Mesh { name = "Rim0" };
    }
}
