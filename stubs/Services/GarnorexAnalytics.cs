using System;
using UnityEngine;

/// <summary>
/// Stands in for the analytics service. Each event is logged as one line and goes nowhere.
/// </summary>
public class GarnorexAnalytics
{
    private static GarnorexAnalytics instance;

    public static GarnorexAnalytics Instance
    {
        get
        {
            if (instance == null)
                instance = new GarnorexAnalytics();
            return instance;
        }
    }

    /// <summary>
    /// (where, item, vehicle or "-", currency, amount)
    /// </summary>
    public Action<string, string, string, string, int> LogSpendVirtualCurrency;

    /// <summary>
    /// (where, item, currency, amount)
    /// </summary>
    public Action<string, string, string, int> LogEarnVirtualCurrency;

    /// <summary>
    /// (where, level, game mode, vehicle, currency, amount)
    /// </summary>
    public Action<string, string, string, string, string, int> LogEarnVirtualCurrencyFromLevel;

    private GarnorexAnalytics()
    {
        LogSpendVirtualCurrency = (where, item, vehicle, currency, amount) =>
            Debug.Log("GarnorexAnalytics: spend " + amount + " " + currency + " on " + item + " (" + where + ", " + vehicle + ")");
        LogEarnVirtualCurrency = (where, item, currency, amount) =>
            Debug.Log("GarnorexAnalytics: earn " + amount + " " + currency + " from " + item + " (" + where + ")");
        LogEarnVirtualCurrencyFromLevel = (where, level, mode, vehicle, currency, amount) =>
            Debug.Log("GarnorexAnalytics: earn " + amount + " " + currency + " (" + where + ", " + level + ", " + mode + ", " + vehicle + ")");
    }

    public void LogCustomEvent(string category, string name, int value)
    {
        Debug.Log("GarnorexAnalytics: event " + category + " / " + name + " = " + value);
    }
}
