/// <summary>
/// The score of the game being played: the player's goal setting keeps it.
/// </summary>
public class ScoreController : Singleton<ScoreController>
{
    public int CurrentScore
    {
        get { return MonoSingleton<GameController>.Instance.playerGoalSetting.currentScore; }
    }
}
