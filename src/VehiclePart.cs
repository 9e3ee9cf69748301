/*
 * Serializable components for vehicle parts. A part pairs a preview sprite with a price. A list
 * component holds parts, and a wheel component carries no data.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class VehiclePart : MonoBehaviour {

    public Sprite vehiclePartSprite;
    public int vehiclePartPrice;

    public VehiclePart(Sprite vehiclePartSprite, int vehiclePartPrice)
    {
        this.vehiclePartSprite = vehiclePartSprite;
        this.vehiclePartPrice = vehiclePartPrice;
    }
}

public class VehiclePartList : MonoBehaviour
{
    public List<VehiclePart> vehiclePartList = new List<VehiclePart>();
}

public class Wheel : MonoBehaviour
{
}
