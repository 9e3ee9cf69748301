/*
 * Holds static asset path strings, and the vehicle prefab path extends MAIN_PATH.
 */
using UnityEngine;

public class GarnorexAssetPaths
{
    public static string VERSION = "1.0";
    public static string MAIN_PATH = "Assets/__Garnorex/";

    public static string VEHICLE_PREFABS_PATH = MAIN_PATH + "Prefabs/VehiclePrefabs/";

}
