namespace Module.Wallet
{
    /// <summary>
    /// The wallet of gift cards, as native reports it.
    /// </summary>
    public class WalletData
    {
    }
}
