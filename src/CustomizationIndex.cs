/*
 * Attaches one public integer index to a GameObject.
 */
using UnityEngine;

public class CustomizationIndex : MonoBehaviour
{
    public int index;
}
