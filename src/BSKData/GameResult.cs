/*
 * The outcome of a round, numbered 0 for Win, 1 for Lost and 2 for Draw.
 */
namespace BSKData
{
    public enum GameResult
    {
        Win,
        Lost,
        Draw
    }
}
