using System.Collections.Generic;

namespace Module.Wallet
{
    /// <summary>
    /// The user's side of the wallet: the cards redeemed so far.
    /// </summary>
    public class WalletInfo
    {
        public int redeemed_card_count;
        public List<RedeemedCard> redeemed_card_list;
    }
}
