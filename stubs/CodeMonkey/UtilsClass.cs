// Stands in for Code Monkey's utilities (CodeMonkey.Utils.UtilsClass): colour from a hex string.
using System.Globalization;
using UnityEngine;

namespace CodeMonkey.Utils
{
    public static class UtilsClass
    {
        // "RRGGBB" or "RRGGBBAA", no '#'; alpha defaults to 1.
        public static Color GetColorFromString(string color)
        {
            float r = Channel(color, 0);
            float g = Channel(color, 2);
            float b = Channel(color, 4);
            float a = color.Length >= 8 ? Channel(color, 6) : 1f;
            return new Color(r, g, b, a);
        }

        private static float Channel(string hex, int start)
        {
            return int.Parse(hex.Substring(start, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture) / 255f;
        }
    }
}
