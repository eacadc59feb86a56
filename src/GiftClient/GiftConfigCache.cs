namespace GiftClient
{
    /// <summary>The remote config the game server gave at login.</summary>
    public class GiftConfigCache : Singleton<GiftConfigCache>
    {
        public GiftRemoteConfig RemoteConfig;
    }
}
