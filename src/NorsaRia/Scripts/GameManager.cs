using System;
using GiftClient;
using Module;
using Module.Game;
using Module.Wallet;

namespace NorsaRia.Scripts
{
    /// <summary>
    /// The gift app's state, shared by its windows: the config and user of the login, the day in
    /// play (whose stars the games collect), the wallet, and the stars flown to the daily bonus.
    /// </summary>
    public class GameManager : Singleton<GameManager>
    {
        public static GameManager getInstance()
        {
            return Instance;
        }

        public GiftRemoteConfig RemoteConfig;
        public GiftUserInfo UserInfo;
        public DayInfo DayInfo;
        public WalletData WalletData;

        /// <summary>The cash spin's prizes, as the remote config gives them.</summary>
        public BigRewardConfig BigRewardConfig
        {
            get { return RemoteConfig.big_reward_config; }
        }

        /// <summary>Runs with the new count each time the daily bonus stars change.</summary>
        public event Action<int> onDailyBonusStarsChanged;

        private int _dailyBonusStars;

        public int DailyBonusStars
        {
            get { return _dailyBonusStars; }
            set
            {
                _dailyBonusStars = value;
                if (onDailyBonusStarsChanged != null)
                {
                    onDailyBonusStarsChanged(value);
                }
            }
        }

        /// <summary>The stars of the day in play collected so far.</summary>
        public int CollectedStar
        {
            get { return DayInfo.collected_star; }
        }

        /// <summary>All the stars the day in play holds.</summary>
        public int MaxStarCount
        {
            get { return DayInfo.star_count; }
        }

        public int Coins
        {
            get { return UserInfo.coins; }
            set { UserInfo.coins = value; }
        }

        public void AddCoins(int coins)
        {
            Coins += coins;
        }

        public void AddCollectedStar(int stars)
        {
            DayInfo.collected_star += stars;
        }

        public void AddDailyBonusStars(int stars)
        {
            DailyBonusStars += stars;
        }

        /// <summary>Empties the day's stars once the daily bonus has spent them.</summary>
        public void clearCollectedStard()
        {
            DayInfo.collected_star = 0;
        }
    }
}
