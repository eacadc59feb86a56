namespace Module.User
{
    /// <summary>
    /// What unlocks a mode, from the remote config: the record of type (BestScore, GoalsNum,
    /// PlaySessions, MaxCombo) that must reach value. desc tells it, toast is shown while locked.
    /// </summary>
    public class UnlockCondition
    {
        public string mode { get; set; }
        public string type { get; set; }
        public int value { get; set; }
        public string desc { get; set; }
        public string toast { get; set; }
    }
}
