namespace GiftCore.Offerwall
{
    /// <summary>From which game day the offerwall box shows, and the offerwall it opens.</summary>
    public class TriggerOfferwallBox
    {
        public int game_day;
        public string offerwall_action;
    }
}
