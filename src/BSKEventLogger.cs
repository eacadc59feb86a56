using UnityEngine;

/// <summary>
/// The basketball game's analytics events, written to the log.
/// </summary>
public class BSKEventLogger : Singleton<BSKEventLogger>
{
    public void LogEvent(string eventName, string key, string value)
    {
        Debug.Log("Event " + eventName + " " + key + "=" + value);
    }

    /// <summary>
    /// Reports whether an ad could be asked for at this place: the network is needed for it.
    /// </summary>
    public static void ReportAdStatus(string place)
    {
        Instance.LogEvent("ad_status", place, Application.internetReachability == NetworkReachability.NotReachable ? "offline" : "online");
    }
}
