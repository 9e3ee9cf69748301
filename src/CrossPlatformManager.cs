/*
 * Spawns one on-screen vehicle control prefab under this object and forwards axis reads to
 * CrossPlatformInputManager only while such a control exists. Start applies the saved control
 * setting in every scene except the main menu. SetVehicleControlSetting replaces the current
 * children, choosing tilt for index 0 and steering for any other index, each with an auto-speed
 * variant.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class CrossPlatformManager : MonoBehaviour {

    /// <summary>
    /// The second prefab of each pair is the one spawned when the auto-speed option is on.
    /// </summary>
    public Transform SteeringCarControl;
    public Transform SteeringCarControl2;
    public Transform TiltCarControl;
    public Transform TiltCarControl2;

    void Start()
    {       
        //Not required for main menu
        if (GameManager.instance.CurrentScene.name != "MainMenu_Racer")
        {
            SetVehicleControlSetting(SaveManager.GetVehicleControlSetting());
        }
    }

    public void SetVehicleControlSetting(int index){

        //Destroy current children
        foreach (Transform child in transform)
        {
            // Destroy is deferred to the end of the frame, so old children still count in
            // childCount until then.
            Destroy(child.gameObject);
        }

        Transform controlGameObject;

        //Tilt control at idx 0
        if (index == 0) {

            //Without Autospeed
            if(!SaveManager.GetAutoSpeedOption())
                controlGameObject = Instantiate(TiltCarControl, new Vector2(0, 0), Quaternion.identity);
            else
            {
                controlGameObject = Instantiate(TiltCarControl2, new Vector2(0, 0), Quaternion.identity);
            }
        }
        //Steering at other indices
        else {

            //Without Autospeed
            if (!SaveManager.GetAutoSpeedOption())
                controlGameObject = Instantiate(SteeringCarControl, new Vector2(0, 0), Quaternion.identity);
            else
            {
                controlGameObject = Instantiate(SteeringCarControl2, new Vector2(0, 0), Quaternion.identity);
            }
        }

        //Add new control setting
        controlGameObject.SetParent(transform, false);         
    }

    /// <summary>
    /// Returns 0 whenever this object has no children, as in the main menu where Start spawns none.
    /// </summary>
    public float GetAxis(string name) {
        
        //If a control setting is present
        if( transform.childCount > 0)
        {
            return CrossPlatformInputManager.GetAxis(name);
        }
        
        return 0f;
    }
}
