/*
 * Holds a serializable set of named float, integer, bool and string settings in four lists of
 * name/value pairs, and fills each list with default entries when constructed. Each entry type is
 * just a name, a value and a getter for that value. The converter reads these lists by position,
 * not by UnitName, so the order of entries here decides which setting each value feeds.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class GarnorexData {

    /// <summary>
    /// Indexes 0 to 3 feed the four in-app reward amounts, truncated to int when converted.
    /// </summary>
    public List<DataUnitFloat> FloatValues;
    /// <summary>
    /// Read by fixed index: 0 version, 1 color ID, 2 normal, 3 time attack and 4 house ads
    /// interstitial percentage.
    /// </summary>
    public List<DataUnitInteger> IntegerValues;
    public List<DataUnitBool> BoolValues;
    public List<DataUnitString> StringValues;


    public GarnorexData () {
        FloatValues = new List< DataUnitFloat > () {
            new DataUnitFloat () { UnitName = "In App Product 1", UnitValue = 100000.0f },
            new DataUnitFloat () { UnitName = "In App Product 2", UnitValue = 250000.0f },
            new DataUnitFloat () { UnitName = "In App Product 3", UnitValue = 500000.0f },
            new DataUnitFloat () { UnitName = "In App Product 4", UnitValue = 1000000.0f }
        };

        IntegerValues = new List< DataUnitInteger > () {
            new DataUnitInteger () { UnitName = "JSON Version Number", UnitValue = 1 },
            new DataUnitInteger () { UnitName = "Button Color ID", UnitValue = 0 },
            new DataUnitInteger () { UnitName = "Normal Interstitial Percentage", UnitValue = 92 },
            new DataUnitInteger () { UnitName = "Time Attack Interstitial Percentage", UnitValue = 70 },
            new DataUnitInteger () { UnitName = "House Ads Interstitial Percentage", UnitValue = 0 }
        };

        // Index 0 decides whether the converter persists the version number, so with this default
        // of false the version is not saved.
        BoolValues = new List< DataUnitBool > () {
            new DataUnitBool () { UnitName = "Need for Save JSON", UnitValue = false },
            new DataUnitBool () { UnitName = "Banner Enable/Disable", UnitValue = true },
			new DataUnitBool () { UnitName = "InApp Segment Campaign On/Off", UnitValue = false },
			new DataUnitBool () { UnitName = "Remove Ads On/Off", UnitValue = true }
        };
        // Only index 0 is read, as the discount campaign message.
        StringValues = new List<DataUnitString>() {
            new DataUnitString() { UnitName = "Discount Campaign Message", UnitValue = "Campaign Message" }
        };
    }
}


/// <summary>
/// UnitName is only a label here, since nothing in these files looks entries up by it.
/// </summary>
[Serializable]
public class DataUnitInteger {
    public string UnitName;
    public int UnitValue;

    public int GetValue () {
        return UnitValue;
    }
}

[Serializable]
public class DataUnitFloat {
    public string UnitName;
    public float UnitValue;

    public float GetValue () {
        return UnitValue;
    }
}

[Serializable]
public class DataUnitString {
    public string UnitName;
    public string UnitValue;

    public string GetValue () {
        return UnitValue;
    }
}

[Serializable]
public class DataUnitBool {
    public string UnitName;
    public bool UnitValue;

    public bool GetValue () {
        return UnitValue;
    }
}
