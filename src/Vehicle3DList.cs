using UnityEngine;

public class Vehicle3DList : MonoBehaviour {

    //Real gameobject vehicle list
    GameObject[] vehicleList;
    public static int[] VehicleIdList;

    //Getter setters
    public GameObject[] VehicleList
    {
        set
        {
            vehicleList = value;
        }

        get
        {
            return vehicleList;
        }
    }


    // Use this for initialization
    void Awake () {


        //Set vehicle list size
        vehicleList = new GameObject[transform.childCount];
        // Static, so each Awake overwrites it; entry i holds the id of child i, matching
        // vehicleList.
        VehicleIdList = new int[transform.childCount];


        DeactiveVehicles();
        // This must run after the ids are cached. It gives -1 when the last played car is not
        // among the children.
        GameManager.VehicleCurIndex = System.Array.IndexOf(VehicleIdList, SaveManager.GetLastPlayedCar());
    }

    //Deactive vehicles that we don't use in the race
    void DeactiveVehicles()
    {
        for (int i=0; i<transform.childCount; i++)
        {
            vehicleList[i] = transform.GetChild(i).gameObject;
            // Every child needs a CustomizationForGame, since its carIndex is read below.
            DeactivateVehicleScripts(vehicleList[i]);
            vehicleList[i].SetActive(false);

            //Cache each id
            VehicleIdList[i] = vehicleList[i].GetComponent<CustomizationForGame>().carIndex;
        }
    }

    //Deactive vehicle Scripts
    void DeactivateVehicleScripts(GameObject vehicleObject)
    {
        //Get all mono behaviour children scripts
        MonoBehaviour[] monoScripts = vehicleObject.GetComponentsInChildren<MonoBehaviour>();

        //Disable all of them
        foreach(MonoBehaviour mb in monoScripts)
        {
            // ToString gives the namespace-qualified name, so only these exact names stay enabled.
            if (mb.GetType().ToString() != "CustomizationForGame" && mb.GetType().ToString() != "TruckSpecial" 
                && mb.GetType().ToString() != "VehicleCameraControllerClass")
                mb.enabled = false;
        }
    }
}
