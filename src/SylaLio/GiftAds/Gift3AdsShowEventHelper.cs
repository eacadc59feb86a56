using GiftClient;

namespace SylaLio.GiftAds
{
    /// <summary>
    /// Where the events of ads shown go: AppUnityBridge routes them to native.
    /// </summary>
    public class Gift3AdsShowEventHelper : Singleton<Gift3AdsShowEventHelper>
    {
        public LogNetworkEvent EventLogger;
    }
}
