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

        public BSKRemoteConfig UserConfig { get; set; }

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
