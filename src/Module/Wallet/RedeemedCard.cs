namespace Module.Wallet
{
    /// <summary>
    /// A claimed card. Its status goes "cooling_down" (cool_down_remain_time ms left),
    /// "ready_to_get_code", then "complete" with its claim_code ("rejected" when refused).
    /// card_timestamp names the card.
    /// </summary>
    public class RedeemedCard
    {
        public string worth;
        public string currency;
        public string card_type;
        public string status;
        public string claim_code;
        public long card_timestamp;
        public long cool_down_remain_time;
    }
}
