using UnityEngine;
using PRIROLIO.Scripts.Ad;

namespace PRIROLIO.Scripts.Ad
{
    public class RewardAdsManager : Singleton<RewardAdsManager>
    {
        public delegate void AdCallBack(AdResult adResult, string name);

        /// <summary>
        /// Neither name nor adCallBack is used, so no reward result is ever reported.
        /// </summary>
        public void ShowAd(string name, AdCallBack adCallBack)
        {
        }

        public bool IsCanShow()
        {
            return true;
        }
    }
}
