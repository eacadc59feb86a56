namespace Module.Game
{
    /// <summary>
    /// The result of one play: the coins it pays, the game's stars after it, and once the game has
    /// all its stars, the next game or no_more_next_game.
    /// </summary>
    public class GameReward
    {
        public int reward;
        public bool is_big_win;
        public int collected_star;
        public int star_count;
        public NextGameInfo next_game;
        public bool no_more_next_game;
    }
}
