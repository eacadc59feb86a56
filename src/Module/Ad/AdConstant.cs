/*
 * String constants for ad placements, ad statuses and ad types. They are shared so that every
 * caller compares against the same values.
 */
namespace Module.Ad
{
    public class AdConstant
    {
        public const string AD_PLACEMENT_SETTING = "setting";
        public const string AD_PLACEMENT_UNLOCK_SKIN = "skin";
        public const string AD_PLACEMENT_LOADING = "loading";
        public const string AD_PLACEMENT_REWARD = "reward";

        public const string AD_STATUS_CLOSED = "closed";
        
        public const string AD_STATUS_ERROR = "";

        public const string AD_TYPE_VIDEO = "video";
        public const string AD_TYPE_NATIVE = "native";
        public const string AD_TYPE_COOLDOWN = "cooldown";
    }
}
