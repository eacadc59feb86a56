namespace Module
{
    /// <summary>One game of a day's map; is_playing marks the one to play now.</summary>
    public class GameInfo
    {
        public string game_id;
        public int game_level;
        public int star_count;
        public int collected_star;
        public bool is_playing;
        public GameConfig game_config;
    }

    /// <summary>
    /// A game's settings: the wheel or slot rewards as a comma-separated list, a quick hit's length
    /// in milliseconds and its coins per hit.
    /// </summary>
    public class GameConfig
    {
        public string reward_list;
        public long game_duration_time;
        public int coin_count_for_one_hit;
    }
}
