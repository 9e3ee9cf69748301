using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.UI;

// Starts the game as the host does and drives it the same way: taps, frames, screens, prefs.
public static class Harness
{
    // A fresh engine, the game's statics as a new process has them, the layouts, the menu scene
    // loaded and its first frame run.
    public static void Start (string prefsFile = null, string scene = "MainMenu_Racer")
    {
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        EngineHost.Reset ();
        ResetGameStatics ();
        if (prefsFile != null)
            EngineHost.PrefsFile = prefsFile;
        Layouts.Register ();
        EngineHost.LoadScene (scene);
        EngineHost.Step ();
    }

    // Every static field of the game's own types back to its initial value: cleared, then the
    // static constructor (field initializers) run again.
    static void ResetGameStatics ()
    {
        foreach (Type type in typeof (GameManager).Assembly.GetTypes ()) {
            if (type.IsEnum || type.ContainsGenericParameters || type.IsDefined (typeof (CompilerGeneratedAttribute), false))
                continue;
            bool any = false;
            foreach (FieldInfo field in type.GetFields (BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
                if (field.IsLiteral || field.IsInitOnly)
                    continue;
                field.SetValue (null, field.FieldType.IsValueType ? Activator.CreateInstance (field.FieldType) : null);
                any = true;
            }
            if (any && type.TypeInitializer != null)
                type.TypeInitializer.Invoke (null, null);
        }
    }

    // Writes a save file holding these keys and values (int, float or string), as earlier runs
    // would have left it.
    public static void Save (string prefsFile, params object[] keysAndValues)
    {
        EngineHost.Reset ();
        EngineHost.PrefsFile = prefsFile;
        for (int i = 0; i < keysAndValues.Length; i += 2) {
            string key = (string)keysAndValues [i];
            object value = keysAndValues [i + 1];
            if (value is int)
                PlayerPrefs.SetInt (key, (int)value);
            else if (value is float)
                PlayerPrefs.SetFloat (key, (float)value);
            else
                PlayerPrefs.SetString (key, (string)value);
        }
        PlayerPrefs.Save ();
    }

    // What the game prints (Debug.Log lines) while the action runs.
    public static string Output (Action action)
    {
        TextWriter console = Console.Out;
        var output = new StringWriter ();
        Console.SetOut (output);
        try {
            action ();
        } finally {
            Console.SetOut (console);
        }
        return output.ToString ();
    }

    public static void Key (KeyCode key)
    {
        EngineHost.PressKey (key);
        EngineHost.Step ();
    }

    public static void Click (string path)
    {
        EngineHost.Click (path);
        EngineHost.Step ();
    }

    public static void Wait (float seconds)
    {
        EngineHost.Wait (seconds);
    }

    public static GameObject Find (string path)
    {
        GameObject found = EngineHost.FindAny (path);
        if (found == null)
            throw new ArgumentException ("no object at " + path);
        return found;
    }

    public static string Text (string path)
    {
        return Find (path).GetComponent<Text> ().text;
    }

    public static bool Active (string path)
    {
        return Find (path).activeInHierarchy;
    }

    public static bool Interactable (string path)
    {
        return Find (path).GetComponent<Button> ().interactable;
    }
}
