using Controller;
using UnityEngine;

/// <summary>
/// The scoring rules of one side's goals. A goal scores NormalScore; a clean shot (fewer ring and
/// board hits than MaxCollideCount) adds ClearScore and continues the combo; a shot from above
/// HeightLimit adds LongScore; from ComboLimit clean shots in a row the side is on fire and each
/// goal adds ComboScore; a ball in a bonus or ultimate effect adds EffectScore.
/// </summary>
[CreateAssetMenu(menuName = "Config/GoalSetting")]
public class GoalSetting : ScriptableObject
{
    public EnvironmentConfig environmentConfig;

    public GoalState goalState = new GoalState();
    public int currentScore;
    public int CleanCount;
    public int MaxCleanCount;
    public int HighDropCount;
    public int TotalGoalCount;
    public int SingleShotScore;
    public bool isOnFire;

    private bool isClean;
    private bool isLong;

    public void Initialize()
    {
        ReSetData();
    }

    public void ReSetData()
    {
        goalState = new GoalState();
        currentScore = 0;
        CleanCount = 0;
        MaxCleanCount = 0;
        HighDropCount = 0;
        TotalGoalCount = 0;
        SingleShotScore = 0;
        isOnFire = false;
        isClean = false;
        isLong = false;
    }

    public void ResetShot()
    {
        goalState.collideCount = 0;
        goalState.maxHeight = 0;
    }

    public void OnGoal(Ball ball)
    {
        EnvironmentConfig config = environmentConfig;
        goalState.maxHeight = ball.maxHeight;
        goalState.collideCount = ball.collideCount;
        isClean = ball.collideCount < config.MaxCollideCount;
        isLong = ball.maxHeight > config.HeightLimit;

        if (isClean)
        {
            CleanCount++;
            goalState.StateCleanCount++;
        }
        else
        {
            CleanCount = 0;
        }
        goalState.CleanCount = CleanCount;
        MaxCleanCount = Mathf.Max(MaxCleanCount, CleanCount);
        if (isLong)
        {
            HighDropCount++;
        }
        TotalGoalCount++;
        isOnFire = CleanCount >= config.ComboLimit;

        int score = config.NormalScore;
        if (isClean)
        {
            score += config.ClearScore;
        }
        if (isLong)
        {
            score += config.LongScore;
        }
        if (isOnFire)
        {
            score += config.ComboScore;
        }
        if (goalState.ballEffect != BallEffectState.Normal)
        {
            score += config.EffectScore;
        }
        SingleShotScore = score;
        currentScore += score;
    }

    /// <summary>
    /// A clean or a long shot is more than a normal goal.
    /// </summary>
    public bool isGoalBeyondNormal()
    {
        return isClean || isLong;
    }

    /// <summary>
    /// The words shown over the hoop for the last goal.
    /// </summary>
    public string GoalPoupText()
    {
        EnvironmentConfig config = environmentConfig;
        if (isOnFire)
        {
            return config.ComboString + " x" + CleanCount;
        }
        if (isLong)
        {
            return config.LongString;
        }
        if (isClean)
        {
            return config.ClearString;
        }
        return config.NormalString;
    }
}
