namespace Controller
{
    /// <summary>
    /// The ball's look after clean shots: normal, bonus (lightning) or ultimate.
    /// </summary>
    public enum BallEffectState
    {
        Normal,
        Bonus,
        Utilmate
    }
}
