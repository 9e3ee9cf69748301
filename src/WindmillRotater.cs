/*
 * Spins windmill fans. Start takes the first child's first child under each direct child, so each
 * child must be that deep. Update turns each fan about its local X axis at 55 degrees per second.
 */
using UnityEngine;

/// <summary>
/// Helper class for rotating windMills on game
/// </summary>
public class WindmillRotater : MonoBehaviour
{
    private Transform[] fanList;

    private void Start()
    {
        fanList = new Transform[transform.childCount];

        for (int i = 0; i < fanList.Length; i++)
        {
            fanList[i] = transform.GetChild(i).GetChild(0).GetChild(0);
        }
    }

    private void Update()
    {
        foreach (Transform item in fanList)
        {
            item.Rotate(Vector3.right * Time.deltaTime * 55);
        }
    }
}
