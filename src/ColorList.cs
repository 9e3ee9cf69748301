/*
 * When samePriceForAll is set, Awake overwrites the price of every VehicleColor in colorList with
 * priceForAll; otherwise prices stay as set.
 */
using System.Collections.Generic;
using UnityEngine;

public class ColorList : MonoBehaviour {
    public bool samePriceForAll = false;
    public int priceForAll = 0;

    public List<VehicleColor> colorList = new List<VehicleColor>();

    void Awake() {
        if (samePriceForAll)
        {
            foreach (VehicleColor veh in colorList)
            {
                veh.price = priceForAll;
            }
        }
    }
}
