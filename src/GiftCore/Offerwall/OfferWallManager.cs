namespace GiftCore.Offerwall
{
    /// <summary>
    /// Opens an offerwall of the native side by its action name.
    /// </summary>
    public class OfferWallManager : Singleton<OfferWallManager>
    {
        public void ShowOfferWallByName(string offerwallAction)
        {
            MonoSingleton<GiftNativeAdsBridge>.Instance._ShowOfferWall(offerwallAction);
        }
    }
}
