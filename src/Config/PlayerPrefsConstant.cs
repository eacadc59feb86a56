/*
 * PlayerPrefs key names for one-time flags and counters, such as whether a card was claimed,
 * rating was given or the guide finger was shown.
 */
namespace Config
{
    public class PlayerPrefsConstant
    {
        public static string HAS_CLAIM = "has_claim";
        public static string HAS_RATE_US = "has_rate_us";
        public static string START_COUNT = "start_count";

        public static string HAS_CLAIM_SECOND_CARD = "has_claim_second_card";
        public static string HAS_SHOW_OFERRWALL = "has_show_oferrwall";

        public static string KEY_G3_START_DAY = "g3_start_day";

        public static string HAS_SHOWN_GUIDEFINGER_AFTER_CLAIM = "has_shown_guidefinger_after_claim";
        public static string HAS_SHOWN_GUIDEFINGER_AFTER_SPIN = "has_shown_guidefinger_after_spin";

        /// <summary>
        /// Gift3Bridge.OnDownloadedAdForNegativeChest stores 1 under this key when its handler
        /// runs.
        /// </summary>
        public static string HAS_FINISH_DUOFFER = "has_finish_duoffer";

        public static string HAS_FINISH_STARTER_SPIN = "has_finish_starter_spin";
    }

}
