using System;
using Module;
using UIFrameWork.Model;

namespace View.Data
{
    /// <summary>
    /// Opens the map of a day from the home calendar; doWhenMapWindowClosed gets whether no game
    /// is left and whether a card was won.
    /// </summary>
    public class StartDataHomeWindow : BaseWindowContextData
    {
        public DayInfo DayInfo;
        public Action<bool, bool> doWhenMapWindowClosed;
    }
}
