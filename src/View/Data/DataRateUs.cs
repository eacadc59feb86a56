using System;
using GiftClient;
using UIFrameWork.Model;

namespace View.Data
{
    /// <summary>
    /// Opens the rate-us window with the like bonus; OnGetLikeBonus gets the coins paid.
    /// </summary>
    public class DataRateUs : BaseWindowContextData
    {
        public GiftBonusConfig.LikeBonus LikeBonus;
        public Action<int> OnGetLikeBonus;
    }
}
