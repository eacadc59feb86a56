using UnityEngine;

namespace GiftUtils
{
    public class NumberUtils
    {
        /// <summary>The angle of slot index on a wheel of count equal slots: 2 of 8 is 90.</summary>
        public static float getClockwiseAngles(int index, int count)
        {
            return index * 360f / count;
        }

        /// <summary>The nearest whole number, so a price of 99.6 needs 100 coins.</summary>
        public static int float2Int(float value)
        {
            return Mathf.RoundToInt(value);
        }
    }
}
