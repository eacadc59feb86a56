namespace Module.Wallet
{
    /// <summary>
    /// A gift card that coins can claim: its price in coins and what it is worth.
    /// </summary>
    public class CardItem
    {
        public float price;
        public string worth;
    }
}
