using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

// The start: registers the layouts, loads the first scene, then turns typed commands into taps,
// key presses and tilt, one a line, while the engine stand-in runs the frames.
public static class Program
{
    public static int Main (string[] args)
    {
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        string scene = "MainMenu_Racer";
        for (int i = 0; i + 1 < args.Length; i += 2) {
            switch (args [i]) {
            case "--seed":
                EngineHost.Seed (int.Parse (args [i + 1]));
                break;
            case "--prefs":
                EngineHost.PrefsFile = args [i + 1];
                break;
            case "--scene":
                scene = args [i + 1];
                break;
            default:
                Console.Error.WriteLine ("usage: dotnet run --project host [-- --seed N --prefs FILE --scene NAME]");
                return 2;
            }
        }

        Layouts.Register ();
        EngineHost.LoadScene (scene);
        EngineHost.Step ();

        string line;
        while ((line = Console.ReadLine ()) != null) {
            line = line.Trim ();
            if (line.Length == 0 || line.StartsWith ("#"))
                continue;
            Console.WriteLine ("> " + line);
            string[] parts = line.Split (new[] { ' ' }, 2);
            string arg = parts.Length > 1 ? parts [1].Trim () : "";
            try {
                if (!Run (parts [0], arg))
                    return 0;
            } catch (Exception e) {
                Console.WriteLine ("error: " + e.Message);
            }
            if (EngineHost.HasQuit) {
                Console.WriteLine ("(the application quit)");
                return 0;
            }
        }
        EngineHost.Quit ();
        return 0;
    }

    // One command; false when it ends the program.
    static bool Run (string command, string arg)
    {
        switch (command) {
        case "click":
            EngineHost.Click (arg);
            EngineHost.Step ();
            break;
        case "press":
            EngineHost.PointerDown (arg);
            EngineHost.Step ();
            break;
        case "release":
            EngineHost.PointerUp (arg);
            EngineHost.Step ();
            break;
        case "axis":
            string[] axis = arg.Split (' ');
            EngineHost.SetAxis (axis [0], float.Parse (axis [1], CultureInfo.InvariantCulture));
            break;
        case "key":
            EngineHost.PressKey ((KeyCode)Enum.Parse (typeof (KeyCode), arg, true));
            EngineHost.Step ();
            break;
        case "wait":
            EngineHost.Wait (float.Parse (arg, CultureInfo.InvariantCulture));
            break;
        case "show":
            Show (arg);
            break;
        case "quit":
            EngineHost.Quit ();
            return false;
        default:
            Console.WriteLine ("unknown command; use click, press, release, axis, key, wait, show or quit");
            break;
        }
        return true;
    }

    // Whether the object at the path is active, then each Text at or under it, by its path below it.
    static void Show (string path)
    {
        GameObject target = EngineHost.FindAny (path);
        if (target == null) {
            Console.WriteLine (path + ": not found");
            return;
        }
        Console.WriteLine (path + ": " + (target.activeInHierarchy ? "active" : "inactive"));
        foreach (Text text in target.GetComponentsInChildren<Text> (true)) {
            string name = "";
            for (Transform t = text.transform; t != target.transform; t = t.parent)
                name = name.Length == 0 ? t.name : t.name + "/" + name;
            bool shown = text.isActiveAndEnabled;
            Console.WriteLine ("  " + (name.Length == 0 ? "." : name) + " = \"" + text.text + "\"" + (shown ? "" : " (hidden)"));
        }
    }
}
