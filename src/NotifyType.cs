/// <summary>
/// Ids of the game views' messages. A goal the shooter has accepted reaches the background view on
/// BG_UPDATE; the end of time asks the ball on CHECK_TIME_OUT, whose answer comes on TIME_OUT.
/// </summary>
public enum NotifyType : uint
{
    Goal = NotificationConst.BG_UPDATE,
    TimeOut = NotificationConst.TIME_OUT,
    ContinueToPlay = NotificationConst.CONTINUE_TO_PLAY,
    Unlock = NotificationConst.UNLOCK_NEW_BALL,
    GameOver = NotificationConst.CHECK_TIME_OUT,
    ResetShootView = 42,
    RefreshCoinOwned = 43
}
