using System.Collections.Generic;

namespace Module.Wallet
{
    /// <summary>
    /// The wallet of gift cards, as native reports it: the cards that coins can claim, cheapest
    /// first, the currencies and card types they come in, and the user's redeemed cards.
    /// </summary>
    public class WalletData
    {
        public WalletInfo wallet;
        public List<CurrencyItem> available_currency_list;
        public List<CardItem> card_list;
        public List<CardTypeItem> available_card_type_list;
    }

    /// <summary>A currency the cards are worth in, and how it is written.</summary>
    public class CurrencyItem
    {
        public string currency;
        public string desc;
    }

    public class CardTypeItem
    {
        public string card_type;
    }
}
