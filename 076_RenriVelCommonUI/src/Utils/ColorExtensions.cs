using System;
using System.Drawing;
using System.Globalization;

namespace RenriVel.Utils
{
    /// <summary>
    /// Colour helpers: the HTML form that theme files are written in (#RRGGBB, or #AARRGGBB when the
    /// colour is not opaque; an empty colour is an empty string) and read back from, ARGB comparison,
    /// dark/transparent tests and the YIQ contrast.
    /// </summary>
    public static class ColorExtensions
    {
        public static string ToHtml(this Color color)
        {
            if (color.IsEmpty)
                return string.Empty;

            return color.A == 255
                ? $"#{color.R:X2}{color.G:X2}{color.B:X2}"
                : $"#{color.A:X2}{color.R:X2}{color.G:X2}{color.B:X2}";
        }

        /// <summary>
        /// Reads #RGB, #RRGGBB, #AARRGGBB or a colour name; null or blank text gives Color.Empty.
        /// </summary>
        public static Color FromHtml(string html)
        {
            if (string.IsNullOrWhiteSpace(html))
                return Color.Empty;

            html = html.Trim();
            if (html[0] == '#' && html.Length == 9
                && uint.TryParse(html.Substring(1), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out uint argb))
            {
                return Color.FromArgb(unchecked((int)argb));
            }

            return ColorTranslator.FromHtml(html);
        }

        public static bool ARGBEquals(this Color color, Color other)
        {
            return color.ToArgb() == other.ToArgb();
        }

        /// <summary>
        /// Dark when the perceived brightness (YIQ: 0.299 R + 0.587 G + 0.114 B) is below the middle.
        /// </summary>
        public static bool IsDarkColor(this Color color)
        {
            return (color.R * 299 + color.G * 587 + color.B * 114) / 1000 < 128;
        }

        /// <summary>Fully transparent (alpha 0); an empty colour counts too.</summary>
        public static bool IsTransparent(this Color color)
        {
            return color.A == 0;
        }

        /// <summary>
        /// The YIQ brightness of the colour, 0 to 255 (weights 0.299, 0.587, 0.114).
        /// </summary>
        public static int GetYiqContrast(this Color color)
        {
            return (color.R * 299 + color.G * 587 + color.B * 114) / 1000;
        }

        /// <summary>
        /// The YIQ-weighted distance of the colour from <paramref name="background"/>: 0 for the same
        /// channels, 255 for black against white.
        /// </summary>
        public static int GetYiqContrast(this Color color, Color background)
        {
            return (Math.Abs(color.R - background.R) * 299 + Math.Abs(color.G - background.G) * 587 + Math.Abs(color.B - background.B) * 114) / 1000;
        }

        public static bool IsEmptyOrTransparent(this Color color)
        {
            return color.IsEmpty || color.A == 0;
        }
    }
}
