using System.Collections.Generic;

namespace Module.Wallet
{
    /// <summary>
    /// The wallet of gift cards, as native reports it: the cards that coins can claim, cheapest
    /// first.
    /// </summary>
    public class WalletData
    {
        public List<CardItem> card_list;
    }
}
