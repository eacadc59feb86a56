namespace BSKData
{
    /// <summary>
    /// The kinds of adventure level; each value is the Type number of the level table.
    /// </summary>
    public enum AdventureType
    {
        Score = 1,
        Combo = 2,
        LongPass = 3,
        Height = 4,
        IceMagician = 5,
        HighAndFar = 6,
        StarChallenge = 7,
        TripleTreat = 8
    }
}
