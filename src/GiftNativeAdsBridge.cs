/*
 * Forwards ad requests to native through the PlatformHelper that the base bridge builds in Awake.
 * A placement travels as a one-item JSON list, and shows given a callback receive native's
 * PlatformResponse later.
 */
using GiftCore;

/// <summary>
/// The native side's ads: banners, rewarded videos and interstitials at a placement. A shown
/// ad answers when it has closed.
/// </summary>
public class GiftNativeAdsBridge : BaseBridge<GiftNativeAdsBridge>
{
    protected override string getBridgeName()
    {
        // Every call below goes out to native under this name.
        return "com.examplestudio.bridge.GiftNativeAdsBridge";
    }

    public void _ShowPlayerBannerAd(string placement)
    {
        _platformHelper.CallNative("showPlayerBannerAd", placement);
    }

    public void _HidePlayerBannerAd()
    {
        _platformHelper.CallNative("hidePlayerBannerAd");
    }

    public void _ShowOfferWall(string offerwallAction)
    {
        // OfferWallManager.ShowOfferWallByName reaches native through this call.
        _platformHelper.CallNative("showOfferWall", offerwallAction);
    }

    public void _ShowRewardVideoAd(string placement, Callback callback)
    {
        _platformHelper.CallNative("showRewardVideoAd", placement, callback);
    }

    public void _ShowInterstitialAd(string placement, Callback callback)
    {
        _platformHelper.CallNative("showInterstitialAd", placement, callback);
    }

    public void _ShowBigWinAd(string placement, Callback callback)
    {
        _platformHelper.CallNative("showBigWinAd", placement, callback);
    }

    public void _HideBigWinAd()
    {
        _platformHelper.CallNative("hideBigWinAd");
    }

    public string _NextAdStyleAtPlace(string placement)
    {
        // Call<string> hands back native's immediate answer unparsed, unlike the callback methods,
        // which answer later.
        return _platformHelper.Call<string>("nextAdStyleAtPlace", placement);
    }

    public void _DidTryToShowAdAtPlace(string placement)
    {
        _platformHelper.CallNative("didTryToShowAdAtPlace", placement);
    }
}
