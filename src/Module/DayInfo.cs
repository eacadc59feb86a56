using System.Collections.Generic;

namespace Module
{
    /// <summary>
    /// One day of the calendar: its status ("playing", "cooling_down", or a later day's), its stars,
    /// the most it may pay, and its map of games.
    /// </summary>
    [System.Serializable]
    public class DayInfo
    {
        public int day;
        public string status;
        public int collected_star;
        public int star_count;
        public int max_reward;
        /// <summary>Milliseconds until a cooling-down day can be played.</summary>
        public long cool_down_remain_time;
        public bool big_reward_collected;
        public List<GameInfo> game_map;
    }
}
