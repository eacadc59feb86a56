using System;
using GiftCore;

/// <summary>
/// Shows the gift app's ads at their places. Native shows each ad; the callback runs once native
/// reports it closed, whether it was shown or not, so the flow that waits for it goes on.
/// </summary>
public class GiftAdsShowManager : Singleton<GiftAdsShowManager>
{
    private readonly PlatformHelper _platformHelper = new PlatformHelper("com.examplestudio.bridge.GiftAdsBridge");

    private void ShowAd(string method, string place, Action doWhenAdClosed)
    {
        _platformHelper.CallNative(method, place, response =>
        {
            if (doWhenAdClosed != null)
            {
                doWhenAdClosed();
            }
        });
    }

    public void ShowAdAfterCollectingStars(string place, Action doWhenAdClosed)
    {
        ShowAd("showAdAfterCollectingStars", place, doWhenAdClosed);
    }

    public void ShowAdAfterReward(string rewardFrom, Action doWhenAdClosed)
    {
        ShowAd("showAdAfterReward", rewardFrom, doWhenAdClosed);
    }

    public void ShowBigWinAd(string rewardFrom, Action doWhenAdClosed)
    {
        ShowAd("showBigWinAd", rewardFrom, doWhenAdClosed);
    }

    public void ShowAdGiftGrab(string place, Action doWhenAdClosed)
    {
        ShowAd("showAdGiftGrab", place, doWhenAdClosed);
    }

    public void ShowFunnelAd(string place, Action doWhenAdClosed)
    {
        ShowAd("showFunnelAd", place, doWhenAdClosed);
    }

    /// <summary>The style of the next ad at the place, as native has it ready; empty when none.</summary>
    public string NextAdStyleAtPlace(string place)
    {
        return _platformHelper.Call<string>("nextAdStyleAtPlace") ?? string.Empty;
    }

    /// <summary>Tells native an ad was due at the place, so its count of tries goes on.</summary>
    public void DidTryToShowAdAtPlace(string place)
    {
        _platformHelper.CallNative("didTryToShowAdAtPlace", place);
    }
}
