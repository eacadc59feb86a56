using PRIROLIO.Scripts.Platfrom.Data;

namespace BSKData
{
    /// <summary>
    /// The mode being played, the user's remote settings, and the counters that the goals and
    /// sessions raise.
    /// </summary>
    public class UserDataManager : Singleton<UserDataManager>
    {
        public BSKGameModel CurrentPattern { get; set; }

        /// <summary>
        /// The basketball game's part of the remote config, once the user has logged in.
        /// </summary>
        public BSKRemoteConfig UserConfig
        {
            get
            {
                GiftClient.GiftRemoteConfig remoteConfig = Singleton<GiftClient.GiftConfigCache>.Instance.RemoteConfig;
                return remoteConfig == null ? null : remoteConfig.bsk_config;
            }
        }

        public void AddPlaySessions()
        {
            CommonDataManager.Instance.PlaySessions++;
        }

        public void AddGoalsNum()
        {
            CommonDataManager.Instance.GoalsNum++;
        }
    }
}
