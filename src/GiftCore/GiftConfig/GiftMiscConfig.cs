/*
 * The misc section of the remote config, reached as GiftRemoteConfig.misc_config, grouping GDPR,
 * rate-us, skin-game and offerwall-box settings.
 */
using GiftClient;
using GiftCore.Offerwall;

namespace GiftCore.GiftConfig
{
    public class GiftMiscConfig
    {
        public int show_collected_stars_ad_gameday;
        public GdprConfig gdpr_config;
        public RateUsConfig rate_us_config;
        public SkinGameInMoneyConfig skin_game_in_money_config;
        public TriggerOfferwallBox trigger_offerwall_box;
    }
}
