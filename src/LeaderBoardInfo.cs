/// <summary>
/// The player's place on the world leaderboard, as the native side answers it.
/// </summary>
public class LeaderBoardInfo
{
    public ScoreInfo score_info;

    public class ScoreInfo
    {
        public int score;
    }
}
