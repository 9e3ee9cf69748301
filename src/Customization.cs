/*
 * Stores a vehicle index and loads its four saved customization levels, keyed like Vehicle03 for
 * index 3, for subclasses to use.
 */
using UnityEngine;

public class Customization : MonoBehaviour {
    protected int curVehicleIndex;
    protected int[] custLevels;

    public virtual void InitializeCustomization(int curVehicleIndex) {
        this.curVehicleIndex = curVehicleIndex;

        custLevels = new int[4];

        for (int i = 0; i < custLevels.Length; i++) {
            custLevels[i] = SaveManager.GetCustomizationItem(
                string.Format("Vehicle{0:D2}", curVehicleIndex), i);
        }
    }
}
