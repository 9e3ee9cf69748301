using UnityEngine;

/// <summary>
/// The main menu's camera work: moves the main camera between its positions and turns the second
/// cameras on and off.
/// </summary>
public class CameraListManager : MonoBehaviour
{
    public static CameraListManager instance;

    public Transform[] cameraPositions;
    public Camera[] secondCameras;

    private int currentCameraIndex;
    private Vehicle3DListChanger vehicle3DListChanger;
    private SimpleTween.Tween cameraTween;

    public int CurrentCameraIndex
    {
        get { return currentCameraIndex; }
        set { currentCameraIndex = value; }
    }

    public Vehicle3DListChanger Vehicle3DListChanger
    {
        get { return vehicle3DListChanger; }
    }

    void Awake()
    {
        instance = this;
        currentCameraIndex = 0;
        vehicle3DListChanger = FindObjectOfType<Vehicle3DListChanger>();
    }

    /// <summary>
    /// Moves the main camera to the position of the given index over the given seconds. Asking for the position it
    /// is already at does nothing; set CurrentCameraIndex to -1 first to force the move.
    /// </summary>
    public void MoveCamera(int index, float overTime)
    {
        // TruckSpecial's OnDisable also asks while the menu scene is being unloaded, camera gone.
        if (index == currentCameraIndex || Camera.main == null)
            return;
        currentCameraIndex = index;

        Transform cameraTransform = Camera.main.transform;
        Vector3 startPosition = cameraTransform.position;
        Quaternion startRotation = cameraTransform.rotation;
        Vector3 endPosition = cameraPositions[index].position;
        Quaternion endRotation = cameraPositions[index].rotation;

        SimpleTween.SimpleTweener.RemoveTween(cameraTween);
        cameraTween = SimpleTween.SimpleTweener.AddTween(() => 0f, x =>
        {
            cameraTransform.position = Vector3.Lerp(startPosition, endPosition, x);
            cameraTransform.rotation = Quaternion.Slerp(startRotation, endRotation, x);
        }, 1f, overTime).Ease(SimpleTween.Easing.EaseOut);
    }

    public void TurnOnOffSecondCamera(int index, bool condition)
    {
        secondCameras[index].gameObject.SetActive(condition);
    }
}
