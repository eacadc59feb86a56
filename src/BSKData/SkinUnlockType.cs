namespace BSKData
{
    /// <summary>
    /// The record a skin's unlock condition counts; the values are the Type column of the unlock
    /// condition table.
    /// </summary>
    public enum SkinUnlockType
    {
        Score = 1,
        ComboInOneGame = 2,
        GoalNum = 3,
        ContinuousGameDays = 4,
        GameSessions = 5,
        UseSkinNum = 6,
        TrySkinTimes = 7
    }
}
