using UnityEngine;

/// <summary>
/// Drives the Wwise sound engine: loads the sound bank and posts, stops and pauses events on this
/// object.
/// </summary>
public class AudioMaster : MonoBehaviour
{
    public string bankName = "Main";

    public void LoadBank()
    {
        uint bankID;
        AkSoundEngine.LoadBank(bankName, out bankID);
    }

    public void PlayEvent(string eventName)
    {
        AkSoundEngine.PostEvent(eventName, gameObject);
    }

    /// <summary>
    /// Stops the event, fading out over the given seconds.
    /// </summary>
    public void StopEvent(string eventName, int fadeout)
    {
        AkSoundEngine.ExecuteActionOnEvent(eventName, AkActionOnEventType.AkActionOnEventType_Stop, gameObject, fadeout * 1000, AkCurveInterpolation.AkCurveInterpolation_Linear);
    }

    /// <summary>
    /// Pauses the event, fading out over the given seconds.
    /// </summary>
    public void PauseEvent(string eventName, int fadeout)
    {
        AkSoundEngine.ExecuteActionOnEvent(eventName, AkActionOnEventType.AkActionOnEventType_Pause, gameObject, fadeout * 1000, AkCurveInterpolation.AkCurveInterpolation_Linear);
    }
}
