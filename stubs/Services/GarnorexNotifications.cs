using UnityEngine;

/// <summary>
/// Stands in for the local-notification service. The notification is logged and never shown.
/// </summary>
public static class GarnorexNotifications
{
    /// <summary>
    /// The delay is passed on as the caller gives it.
    /// </summary>
    public static void PushNotification(string message, int delay)
    {
        Debug.Log("GarnorexNotifications: PushNotification(\"" + message + "\", " + delay + ") (not scheduled)");
    }
}
