namespace Module.Game
{
    /// <summary>The day's big reward: a coin amount as text, and whether it is a big win.</summary>
    public class BigReward
    {
        public string big_reward;
        public bool is_big_win;
    }
}
