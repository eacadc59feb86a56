using System;
using UIFrameWork.Model;

namespace View.Data
{
    /// <summary>
    /// Shows the Big Win window: the reward, where it came from, and what runs when it closes.
    /// The shaking box and the inner ad are on unless turned off.
    /// </summary>
    public class DataBigWin : BaseWindowContextData
    {
        public int reward;
        public string rewardFrom;
        public string rewardIcon;
        public bool needShakeBox = true;
        public bool needInnerAd = true;
        public Action doWhenWindowClosed;
    }
}
