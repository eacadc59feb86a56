using System;
using Module.Game;
using UIFrameWork.Model;

namespace View.Data
{
    /// <summary>
    /// Opens the cash spin from the map; doWhenCashSpinClosed gets the prize, or null when the
    /// window closes without one.
    /// </summary>
    public class DataMapToCashSpin : BaseWindowContextData
    {
        public bool noMoreGame;
        public Action<BigReward> doWhenCashSpinClosed;
    }
}
