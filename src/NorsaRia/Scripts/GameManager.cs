using GiftClient;

namespace NorsaRia.Scripts
{
    /// <summary>The gift app's state, shared by its windows.</summary>
    public class GameManager : Singleton<GameManager>
    {
        public static GameManager getInstance()
        {
            return Instance;
        }

        public GiftRemoteConfig RemoteConfig;
    }
}
