using UnityEngine;

/// <summary>
/// Turns the menu's vehicle stand (the "Vehicle3DList" object) about y, unless locked.
/// </summary>
public class Rotater : MonoBehaviour
{
    public float rotationSpeed = 10f;
    private bool isRotateLocked;

    public bool IsRotateLocked
    {
        get { return isRotateLocked; }
        set { isRotateLocked = value; }
    }

    void Update()
    {
        if (!isRotateLocked)
            transform.Rotate(0, rotationSpeed * Time.deltaTime, 0);
    }
}
