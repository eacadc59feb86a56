namespace GiftCore.Launch
{
    /// <summary>Logs one launch event: its id, a key and a value.</summary>
    public delegate void LogLaunchEvent(string eventId, string key, string value);
}
