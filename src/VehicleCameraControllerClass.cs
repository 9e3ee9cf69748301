using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The bike's in-game cameras: the Camera children of InGameCameras (a child of the vehicle), in
/// the order of CameraType. One is active; the choice is saved at the end of a run and taken up at
/// the next. In the main menu all of them stay off (Vehicle3DList leaves this script enabled there
/// for that).
/// </summary>
public class VehicleCameraControllerClass : MonoBehaviour
{
    public enum CameraType
    {
        OuterCamera_1,
        InnerCamera_1
    }

    public CameraType cameraType;

    private Transform inGameCamerasTransform;
    private Camera[] cameras;
    private Camera activeCamera;

    public Transform InGameCamerasTransform
    {
        get { return inGameCamerasTransform; }
    }

    public Camera ActiveCamera
    {
        get { return activeCamera; }
    }

    void Awake()
    {
        inGameCamerasTransform = transform.Find("InGameCameras");
        cameras = inGameCamerasTransform.GetComponentsInChildren<Camera>(true);

        if (SceneManager.GetActiveScene().name == "MainMenu_Racer")
        {
            foreach (Camera cam in cameras)
                cam.gameObject.SetActive(false);
        }
        else
        {
            ChangeCamera(ObscuredPrefs.GetInt("CameraSetting", 0));
        }
    }

    /// <summary>
    /// Turns on the camera of the given index (wrapping past the last) and turns the others off.
    /// </summary>
    public void ChangeCamera(int index)
    {
        index = index % cameras.Length;
        for (int i = 0; i < cameras.Length; i++)
            cameras[i].gameObject.SetActive(i == index);

        activeCamera = cameras[index];
        cameraType = (CameraType)index;
    }

    public void SaveCameraSetting()
    {
        ObscuredPrefs.SetInt("CameraSetting", (int)cameraType);
    }
}
