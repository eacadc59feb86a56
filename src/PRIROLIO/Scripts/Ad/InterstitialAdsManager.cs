using UnityEngine;
using PRIROLIO.Scripts.Ad;

namespace PRIROLIO.Scripts.Ad
{
    public class InterstitialAdsManager : Singleton<InterstitialAdsManager>
    {
        /// <summary>
        /// Does nothing, and adCallBack is never invoked.
        /// </summary>
        public void ShowAd(AdCallBack adCallBack)
        {
        }

        /// <summary>
        /// Always true, regardless of any state.
        /// </summary>
        public bool IsCanShow()
        {
            return true;
        }

        public delegate void AdCallBack(AdResult adResult, string name);
    }
}
