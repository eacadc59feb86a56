/// <summary>
/// Ids of the shooter's messages: the ball's goal, and the checks and AI updates that follow it.
/// </summary>
public static class Notifications
{
    public const uint GOAL_SHOW_NOTIFIC = NotificationType.NT_GAME_GOAL;
    public const uint CHECK_COMPLTE_PAGE_NOTIFIC = NotificationType.NT_CHECK_COMPLETE;
    public const uint PLAYER_UPDATE_ATTACK_NOTIFIC = 44;
    public const uint AI_UPDATE_SCORE_NOTIFIC = 45;
}
