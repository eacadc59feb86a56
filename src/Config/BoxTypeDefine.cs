/*
 * String ids for box kinds: two map boxes and the starter-spin reward box.
 */
namespace Config
{
    public class BoxTypeDefine
    {
        public const string MAP_BOTTOM_BOX = "MapBottomBox";
        public const string MAP_TOP_BOX = "MapTopBox";
        public const string STARTER_SPIN_BOX = "StarterReward";
    }
}
