/// <summary>
/// Messages the AI's state updates carry.
/// </summary>
public static class AIConst
{
    public const string MSG_GOAL = "goal";
}
