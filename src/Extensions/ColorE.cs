using UnityEngine;
using System;
using System.Globalization;

namespace Extensions {
    public static class ColorE {

        /// Parses "#RRGGBB" or "#RRGGBBAA" (the '#' may be left out); alpha is 1 when not given.
        /// Other text throws a FormatException.
        public static Color FromHTML (string html) {
            string hex = html.StartsWith("#") ? html.Substring(1) : html;
            if (hex.Length != 6 && hex.Length != 8) {
                throw new FormatException(string.Format("Not an HTML color: {0}", html));
            }
            float r = Channel(hex, 0);
            float g = Channel(hex, 2);
            float b = Channel(hex, 4);
            float a = hex.Length == 8 ? Channel(hex, 6) : 1.0f;
            return new Color(r, g, b, a);
        }

        /// Returns |color| with its alpha replaced by |a|.
        public static Color SetA (this Color color, float a) {
            return new Color(color.r, color.g, color.b, a);
        }

        private static float Channel (string hex, int start) {
            return byte.Parse(hex.Substring(start, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture) / 255.0f;
        }
    }
}
