using UnityEngine;
using PRIROLIO.Scripts.Ad;

namespace PRIROLIO.Scripts.Ad
{
    public class RewardAdsManager : Singleton<RewardAdsManager>
    {
        public delegate void AdCallBack(AdResult adResult, string name);

        /// <summary>
        /// Shows a rewarded video at the placement name; adCallBack hears how it ended.
        /// </summary>
        public void ShowAd(string name, AdCallBack adCallBack)
        {
            MonoSingleton<GiftNativeAdsBridge>.Instance._ShowRewardVideoAd(name, response =>
                adCallBack(response.meta.code == 0 ? AdResult.AD_SUCCESS : AdResult.AD_FAILED, name));
        }

        public bool IsCanShow()
        {
            return true;
        }
    }
}
