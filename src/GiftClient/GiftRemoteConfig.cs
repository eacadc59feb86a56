/*
 * Plain data classes that hold the remote config the login answer carries: GiftRemoteConfig
 * gathers the sections as fields, and GiftConfigCache keeps one instance for the code that reads
 * it. The classes hold no logic.
 */
using System.Collections.Generic;
using GiftCore.GiftConfig;

namespace GiftClient
{
    /// <summary>The remote config, in the sections its readers use.</summary>
    public class GiftRemoteConfig
    {
        public GiftSwitcherConfig switchers_config;
        public GiftMiscConfig misc_config;
        public GiftUIParamsConfig ui_params_config;
        public GiftIAPConfig iap_config;
        /// <summary>
        /// Unlike the other sections, the native ads config stays raw text rather than a typed
        /// class.
        /// </summary>
        public string native_ads_config;
        public GiftOWConfig ow_config;
        public GiftBonusConfig bonus_config;
        public Module.Game.BigRewardConfig big_reward_config;
        public PRIROLIO.Scripts.Platfrom.Data.BSKRemoteConfig bsk_config;
    }

    public class GiftIAPConfig
    {
        public List<GiftIAPInfo> iap_list;
    }

    public class GiftIAPInfo
    {
        public string product_id;
        public int reward_count;
        /// <summary>
        /// The price stays text as given, while reward_count is a whole number.
        /// </summary>
        public string price;
    }

    /// <summary>The offerwall section, passed on to native as it is.</summary>
    public class GiftOWConfig
    {
    }

    /// <summary>
    /// GdprConfig, RateUsConfig and SkinGameInMoneyConfig are reached through the misc_config
    /// section (GiftMiscConfig), not as fields of GiftRemoteConfig.
    /// </summary>
    public class GdprConfig
    {
        public bool enable;
        public string country_list;
        public string privacy_url;
    }

    public class RateUsConfig
    {
        public bool need_show;
        public int show_gameday;
    }

    public class SkinGameInMoneyConfig
    {
        public bool enable;
        public BasketballConfig basketball;

        public class BasketballConfig
        {
            public int game_duration_in_seconds;
        }
    }

    public class GiftBonusConfig
    {
        public LikeBonus like_bonus;

        public class LikeBonus
        {
            public bool enable;
            public string title;
            public string message;
            public int reward;
        }
    }
}
