/// <summary>
/// The side of the court a backboard stands on.
/// </summary>
public enum RingBoardSide
{
    Left,
    Right
}
