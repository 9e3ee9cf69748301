using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Brings in the remote settings once per run and keeps them across scenes; the settings file
/// named by GARNOREX_SETTINGS stands in for the settings server.
/// </summary>
public class GarnorexJSONReader : MonoBehaviour
{
    private static GarnorexJSONReader instance;

    private GarnorexDataConverter garnorexDataConverter;

    public Action<bool> OnJSONDataChange { get; set; }

    public static GarnorexJSONReader Instance
    {
        get
        {
            if (instance == null)
                new GameObject("GarnorexJSONReader").AddComponent<GarnorexJSONReader>();
            return instance;
        }
    }

    public GarnorexDataConverter GarnorexDataConverter
    {
        get { return garnorexDataConverter; }
    }

    private void Awake()
    {
        // The menu scene brings a copy on every visit; the first one stays.
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);

        garnorexDataConverter = new GarnorexDataConverter();
        garnorexDataConverter.Init();
        ReadData();
    }

    private void ReadData()
    {
        GarnorexData data = new GarnorexData();
        string path = Environment.GetEnvironmentVariable("GARNOREX_SETTINGS");
        if (!string.IsNullOrEmpty(path) && File.Exists(path))
        {
            Debug.Log("GarnorexJSONReader: settings from " + path);
            data = JsonUtility.FromJson<GarnorexData>(File.ReadAllText(path));
        }
        else
        {
            Debug.Log("GarnorexJSONReader: no settings file, default settings");
        }

        garnorexDataConverter.ConvertDataToMeaningfulValues(data);
        if (OnJSONDataChange != null)
            OnJSONDataChange(true);
    }
}
