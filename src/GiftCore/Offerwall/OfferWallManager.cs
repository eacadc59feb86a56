using GiftCore;

namespace GiftCore.Offerwall
{
    /// <summary>
    /// Opens native's offerwalls by name.
    /// </summary>
    public class OfferWallManager : Singleton<OfferWallManager>
    {
        private readonly PlatformHelper _platformHelper = new PlatformHelper("com.examplestudio.bridge.OfferWallBridge");

        public void ShowOfferWallByName(string offerwallName)
        {
            _platformHelper.CallNative("showOfferWall", offerwallName);
        }
    }
}
