// Stands in for the Wwise sound engine's Unity API (AkSoundEngine): no audio; it keeps the loaded banks
// and logs each call (an RTPC when it has moved a whole unit).
using System.Collections.Generic;
using UnityEngine;

public enum AKRESULT { AK_Success = 1 }

public enum AkActionOnEventType
{
    AkActionOnEventType_Stop = 0,
    AkActionOnEventType_Pause = 1
}

public enum AkCurveInterpolation { AkCurveInterpolation_Linear = 4 }

public static class AkSoundEngine
{
    static readonly HashSet<string> banks = new HashSet<string> ();
    static readonly Dictionary<string, float> loggedRtpcs = new Dictionary<string, float> ();
    static uint nextPlayingId;

    internal static void Reset ()
    {
        banks.Clear ();
        loggedRtpcs.Clear ();
        nextPlayingId = 0;
    }

    static string Name (GameObject go) { return go != null ? go.name : "global"; }

    public static AKRESULT LoadBank (string name, out uint bankID)
    {
        bankID = (uint)name.GetHashCode ();
        banks.Add (name);
        Debug.Log ("Wwise: LoadBank " + name);
        return AKRESULT.AK_Success;
    }

    // The playing id, or 0 when no bank is loaded (the event is unknown then).
    public static uint PostEvent (string eventName, GameObject gameObject)
    {
        if (banks.Count == 0) {
            Debug.LogError ("Wwise: PostEvent " + eventName + " failed: no sound bank loaded");
            return 0;
        }
        uint id = ++nextPlayingId;
        Debug.Log ("Wwise: PostEvent " + eventName + " on " + Name (gameObject) + " (playing id " + id + ")");
        return id;
    }

    public static AKRESULT ExecuteActionOnEvent (string eventName, AkActionOnEventType actionType, GameObject gameObject, int transitionDuration, AkCurveInterpolation fadeCurve)
    {
        Debug.Log ("Wwise: " + actionType.ToString ().Replace ("AkActionOnEventType_", "") + " " + eventName + " on " + Name (gameObject) + " over " + transitionDuration + " ms");
        return AKRESULT.AK_Success;
    }

    // Set every frame by the engine sound, so logged only when it moves a whole unit from the last logged value.
    public static AKRESULT SetRTPCValue (string name, float value)
    {
        if (!loggedRtpcs.TryGetValue (name, out float logged) || Mathf.Abs (value - logged) >= 1f) {
            loggedRtpcs [name] = value;
            Debug.Log ("Wwise: SetRTPCValue " + name + " = " + value.ToString ("0.##", System.Globalization.CultureInfo.InvariantCulture));
        }
        return AKRESULT.AK_Success;
    }

    public static AKRESULT SetSwitch (string switchGroup, string switchState, GameObject gameObject)
    {
        Debug.Log ("Wwise: SetSwitch " + switchGroup + " = " + switchState + " on " + Name (gameObject));
        return AKRESULT.AK_Success;
    }
}
