namespace g3_lib.MoneyUser
{
    /// <summary>
    /// Ids of the money user's basketball round: the adventure shooter's counted goal, and the
    /// waiting overlay that UIBSKWindow shows (3333) and hides (3334) while the score goes to the
    /// server.
    /// </summary>
    public static class NotificationId
    {
        public const uint GoalNotification = NotificationConst.ADVENTURE_SCORED;
        public const uint AdventureAnulus = 3333;
        public const uint AdventureAnulusClose = 3334;
    }
}
