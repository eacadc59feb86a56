namespace Module.Game
{
    /// <summary>The game that comes into play after the one just finished.</summary>
    public class NextGameInfo : GameInfo
    {
    }
}
