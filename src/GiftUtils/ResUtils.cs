using Config;

namespace GiftUtils
{
    /// <summary>
    /// Sprite names of the gift app's atlases, picked from game values.
    /// </summary>
    public class ResUtils
    {
        /// <summary>The day covers take turns, one a day through a week.</summary>
        private const int DAY_COVER_COUNT = 7;

        public static string getDayCoverNameByIndex(int day)
        {
            return "dayCover" + ((day - 1) % DAY_COVER_COUNT + 1) + "@3x";
        }

        /// <summary>The number art of a coin amount.</summary>
        public static string getCoinsSpriteByCount(int count)
        {
            return "coins" + count + "@3x";
        }

        public static string getSlotNormalByIndex(int index)
        {
            return "slot" + index + "@3x";
        }

        public static string getSlotPressedByIndex(int index)
        {
            return "slotPressed" + index + "@3x";
        }

        /// <summary>The map's top box is golden; every other reward comes in the silver box.</summary>
        public static string getWinBoxSpriteByFrom(string from)
        {
            return BoxTypeDefine.MAP_TOP_BOX.Equals(from) ? "goldenBox@3x" : "silveryBox@3x";
        }

        /// <summary>A coin prize (a number) shows the coins; any other prize shows its own art.</summary>
        public static string getCashSpinSpriteByType(string type)
        {
            int coins;
            return int.TryParse(type, out coins) ? "cashSpinCoins@3x" : "cashSpin_" + type + "@3x";
        }
    }
}
