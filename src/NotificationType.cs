/// <summary>
/// Ids of the ball's messages. A goal goes out on NotificationConst.GOAL; when time is up the ball
/// is asked on CHECK_TIME_OUT whether it has come to rest, and answers on TIME_OUT.
/// </summary>
public static class NotificationType
{
    public const uint NT_GAME_GOAL = NotificationConst.GOAL;
    public const uint NT_CHECK_COMPLETE = NotificationConst.CHECK_TIME_OUT;
    public const uint NT_GAME_COMPLETE = NotificationConst.TIME_OUT;
    public const uint NT_UPDATE_AI_STATE = 40;
    public const uint NT_UPDATE_LAST_AI_STATE = 41;
}
