using Module;
using UIFrameWork.Model;

namespace View.Data
{
    /// <summary>
    /// Opens a mini-game window with the map's game.
    /// </summary>
    public class DataGameInfoFromMap : BaseWindowContextData
    {
        public GameInfo GameInfoData;
    }
}
