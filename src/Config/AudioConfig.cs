/*
 * String keys for audio clips, kept as compile-time constants so every caller names a sound the
 * same way. A key's value, not its constant name, is what gets compared. Changing a value renames
 * that sound for every caller at once.
 */
namespace Config
{
    public class AudioConfig
    {
        public const string BGM = "BGM";
        public const string SPIN_TICK_SOUND = "spin_tick_sound";
        /// <summary>
        /// Unlike the other entries, this value is named as a prefix rather than a complete key.
        /// </summary>
        public const string SLOTS_STOP_PREFIX = "slots_stop";
        public const string SLOTS_ROTATION = "slots_rotation";
        public const string COIN_APPEAR = "coin_appear";
        public const string GAME_BTN = "game_btn";
        public const string GET_GOLD_FLY = "get_gold_fly";
        public const string SINGLE_STAR = "single_star";
        public const string MULTIPLE_STARS = "multiple_stars";
        public const string CAT = "cat";
        /// <summary>
        /// The constant's name and value differ: the day-finished sound uses the key "stamp".
        /// </summary>
        public const string DAY_FINISHED = "stamp";
        public const string BIG_WIN = "big_win";
        public const string DOUBLE_REWARDS = "double_rewards";
        public const string GIFT_GRAB_OPEN_NORMAL_BOX = "gift_grab_open_normal_box";
        /// <summary>
        /// The value is spelled "superl_box" and must match the clip key exactly as written.
        /// </summary>
        public const string GIFT_GRAB_OPEN_SUPERL_BOX = "gift_grab_open_superl_box";
        public const string GIFT_GRAB_OPEN_CROSS_BOX = "gift_grab_open_cross_box";
        public const string GIFT_GRAB_BOX_ENTER = "gift_grab_box_enter";
        public const string GIFT_GRAB_COLLECT_REWARD = "gift_grab_collect_reward";
        public const string GIFT_GRAB_GET_REWARD = "gift_grab_get_reward";
    }
}
