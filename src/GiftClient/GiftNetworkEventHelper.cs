namespace GiftClient
{
    /// <summary>
    /// Where the game server client's events go (a failed request); AppUnityBridge routes them to
    /// native.
    /// </summary>
    public class GiftNetworkEventHelper : Singleton<GiftNetworkEventHelper>
    {
        public LogNetworkEvent EventLogger;
    }
}
