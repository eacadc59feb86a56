/*
 * Routes interstitial ad requests to the native ads bridge singleton and reports each outcome
 * through a caller-supplied delegate.
 */
using UnityEngine;
using PRIROLIO.Scripts.Ad;

namespace PRIROLIO.Scripts.Ad
{
    public class InterstitialAdsManager : Singleton<InterstitialAdsManager>
    {
        /// <summary>
        /// Shows an interstitial ad; adCallBack hears how it ended.
        /// </summary>
        public void ShowAd(AdCallBack adCallBack)
        {
            // A response meta code of 0 maps to AD_Interstitial_SUCCESS and any other code maps to
            // AD_FAILED, with "interstitial" passed back as the name.
            MonoSingleton<GiftNativeAdsBridge>.Instance._ShowInterstitialAd("interstitial", response =>
                adCallBack(response.meta.code == 0 ? AdResult.AD_Interstitial_SUCCESS : AdResult.AD_FAILED, "interstitial"));
        }

        public bool IsCanShow()
        {
            return true;
        }

        public delegate void AdCallBack(AdResult adResult, string name);
    }
}
