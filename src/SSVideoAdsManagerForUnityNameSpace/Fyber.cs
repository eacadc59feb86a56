/*
 * Declares the callback contracts for reward video ads across many ad platforms:
 * IZFRewardVideoManager receives per-platform lifecycle notifications keyed by placement id,
 * IZFRewardVideoManagerDelegate receives overall status plus play start and finish, and
 * IZFRewardVideoManagerEventDelegate receives request, response and impression events.
 * ZFRewardVideoType names the platform in every callback.
 */
using System;

namespace SSVideoAdsManagerForUnityNameSpace
{
    public interface IZFRewardVideoManager
    {

        void videoDidRequest(ZFRewardVideoType platform, string placementId);
        void videoLoaded(ZFRewardVideoType platform, string placementId);
        void videoWillStart(ZFRewardVideoType platform, string placementId, string error);
        void videoDidImpression(ZFRewardVideoType platform, string placementId);
        void videoClosed(ZFRewardVideoType platform, string placementId);
        /**
         Video loading failed.

         @param platform The platform.
         @param error message.
         */
        void videoDidLoadFailed(ZFRewardVideoType platform, string placementId, string error);
    }

    public interface IZFRewardVideoManagerDelegate
    {
        void videoDidUpdateStatus(ZFRewardVideoStatus status);
        void videoWillStartPlayingWithPlatform(ZFRewardVideoType platform, string error);
        void videoDidFinishedWithPlatform(ZFRewardVideoType platform);
    }

    public interface IZFRewardVideoManagerEventDelegate
    {
        void videoEvent_didRequest(ZFRewardVideoType platform, string placementId);
        void videoEvent_didResponse(ZFRewardVideoType platform, string placementId, string error);
        void videoEvent_didImpression(ZFRewardVideoType platform, string placementId);
    }

    public enum ZFRewardVideoType
    {
        Vungle,
        Applovin,
        Adcolony,
        IronSource,
        NativeX,
        Fyber,
        Mobvista,
        AppNext,
        Unity,
        Yeahmobi,
        AppOnboard,
        MoPub,
        AdMob,
        Facebook,
        /// <summary>
        /// Count is not a platform; with Vungle at 0 and Facebook at 13 it takes the value 14, the
        /// number of platforms above, so it can bound loops or size per-platform arrays.
        /// </summary>
        Count
    }

    public enum ZFRewardVideoStatus
    {
        Ready = 0,
        /// <summary>
        /// Loading takes the implicit value 1.
        /// </summary>
        Loading
    };

    /// <summary>
    /// Both flags give a reason a ready ad was abandoned: a cap or its age.
    /// </summary>
    public delegate void SaveReadyVideoAdToCacheBlock(Boolean abandonBecauseOfCap, Boolean abandonBecauseOfOld);
}
