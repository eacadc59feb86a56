using System;
using UIFrameWork.Model;

namespace View.Data
{
    /// <summary>
    /// Shows the Get Coins window: the amount, where it came from, and what runs when it closes.
    /// </summary>
    public class DataGetCoinsInfo : BaseWindowContextData
    {
        public int coinsAmout;
        public string coinsFrom;
        public Action doWhenWindowClosed;
    }
}
