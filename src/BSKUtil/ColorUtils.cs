using System.Globalization;
using UnityEngine;

namespace BSKUtil
{
    public static class ColorUtils
    {
        /// <summary>
        /// A colour written as hex "RRGGBB" or "RRGGBBAA", with or without a leading '#'; without
        /// alpha it is opaque. Example: "#FF8000" is orange.
        /// </summary>
        public static Color GetColorFromString(string color)
        {
            string hex = color.TrimStart('#');
            uint value = uint.Parse(hex, NumberStyles.HexNumber);
            if (hex.Length == 6)
            {
                value = (value << 8) | 0xFF;
            }
            return new Color32((byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value);
        }
    }
}
