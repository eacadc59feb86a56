using System;
using UIFrameWork.Model;

namespace View.Data
{
    /// <summary>
    /// Shows the Get More window with what runs when it closes.
    /// </summary>
    public class DataGetMoreInfo : BaseWindowContextData
    {
        public Action action;
    }
}
