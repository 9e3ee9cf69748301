using UnityEngine;

/// <summary>
/// On the menu's vehicle stand ("Vehicle3DList", next to Rotater): moves and turns the stand to a
/// pose, e.g. sideways to show the rims.
/// </summary>
public class Vehicle3DListChanger : MonoBehaviour
{
    private SimpleTween.Tween tween;

    /// <summary>
    /// Moves the stand to the local position and rotation over the given seconds.
    /// </summary>
    public void MoveCamera(int overTime, Vector3 localPosition, Quaternion localRotation)
    {
        Vector3 startPosition = transform.localPosition;
        Quaternion startRotation = transform.localRotation;

        SimpleTween.SimpleTweener.RemoveTween(tween);
        tween = SimpleTween.SimpleTweener.AddTween(() => 0f, x =>
        {
            transform.localPosition = Vector3.Lerp(startPosition, localPosition, x);
            transform.localRotation = Quaternion.Slerp(startRotation, localRotation, x);
        }, 1f, overTime).Ease(SimpleTween.Easing.EaseOut);
    }
}
