/*
 * Analytics event names as constants. HOME_BOX's value is home_box_action and RateUsIncentive's
 * value is rate_us_incent.
 */
namespace NorsaRia.Scripts.Module.Analysis
{
    public class EventID
    {
        public const string DAY_USER_PATH = "day_user_path";
        public const string GUIDE_PATH = "guide_path";
        public const string HOME_CHEST_CLICK = "home_chest_click";
        public const string HOME_BOX = "home_box_action";
        public const string CLAIM = "claim";
        public const string RateUsIncentive = "rate_us_incent";
    }
}
