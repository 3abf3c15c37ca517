using System.Drawing;

namespace RenriVel.Common.UI
{
    /// <summary>
    /// Font metrics in pixels, read from the font family's design units.
    /// </summary>
    public static class FontMetricsExtensions
    {
        /// <summary>
        /// The room in pixels a font keeps above and below its em box (its line height beyond the
        /// em height); glyphs such as emoji may reach into it.
        /// </summary>
        public static float GetExtraAscent(this Font font)
        {
            var family = font.FontFamily;
            int lineSpacing = family.GetLineSpacing(font.Style);
            float extra = family.GetCellAscent(font.Style) + family.GetCellDescent(font.Style) - family.GetEmHeight(font.Style);
            return extra <= 0 ? 0 : font.Height * extra / lineSpacing;
        }
    }
}
