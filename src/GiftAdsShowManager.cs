using System;
using GiftCore;
using GiftCore.General;

/// <summary>
/// Shows the gift app's ads at their places through the native ads bridge: interstitials after
/// stars and rewards, a rewarded video to play on, the big win's own ad. The callback runs once
/// native reports the ad closed, whether it was shown or not, so the flow that waits goes on.
/// </summary>
public class GiftAdsShowManager : Singleton<GiftAdsShowManager>
{
    private static GiftNativeAdsBridge Ads
    {
        get { return MonoSingleton<GiftNativeAdsBridge>.Instance; }
    }

    private static Callback WhenClosed(Action doWhenAdClosed)
    {
        return response =>
        {
            if (doWhenAdClosed != null)
            {
                doWhenAdClosed();
            }
        };
    }

    public void ShowAdAfterCollectingStars(string place, Action doWhenAdClosed)
    {
        Ads._ShowInterstitialAd(place, WhenClosed(doWhenAdClosed));
    }

    public void ShowAdAfterReward(string rewardFrom, Action doWhenAdClosed)
    {
        Ads._ShowInterstitialAd(rewardFrom, WhenClosed(doWhenAdClosed));
    }

    public void ShowAdGiftGrab(string place, Action doWhenAdClosed)
    {
        Ads._ShowInterstitialAd(place, WhenClosed(doWhenAdClosed));
    }

    public void ShowFunnelAd(string place, Action doWhenAdClosed)
    {
        Ads._ShowRewardVideoAd(place, WhenClosed(doWhenAdClosed));
    }

    public void ShowBigWinAd(string rewardFrom, Action doWhenAdClosed)
    {
        Ads._ShowBigWinAd(rewardFrom, WhenClosed(doWhenAdClosed));
    }

    /// <summary>The style of the next ad at the place, as native has it ready; empty when none.</summary>
    public string NextAdStyleAtPlace(string place)
    {
        return Ads._NextAdStyleAtPlace(place) ?? string.Empty;
    }

    /// <summary>Tells native an ad was due at the place, so its count of tries goes on.</summary>
    public void DidTryToShowAdAtPlace(string place)
    {
        Ads._DidTryToShowAdAtPlace(place);
    }
}
