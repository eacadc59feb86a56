namespace Module.Wallet
{
    /// <summary>
    /// A gift card that coins can claim: its price in coins.
    /// </summary>
    public class CardItem
    {
        public float price;
    }
}
