using System;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Text;
using System.Linq;

namespace RenriVel.Common.UI
{
    /// <summary>
    /// Shared fonts: every font the UI asks for by family, size, style and unit is created once and
    /// handed out again on later requests, so controls do not each hold their own GDI font (callers
    /// must not dispose them). Also finds the "Semibold" face of a family where one is installed,
    /// and the font GDI (TextRenderer) really draws with.
    /// </summary>
    public static class FontCache
    {
        private static readonly ConcurrentDictionary<(string Family, float Size, FontStyle Style, GraphicsUnit Unit), Font> fonts = new();
        private static readonly ConcurrentDictionary<Font, Font> textRendererFonts = new();
        private static readonly ConcurrentDictionary<string, string> semiboldNames = new(StringComparer.OrdinalIgnoreCase);

        public static Font CreateFont(string familyName, float emSize, FontStyle style = FontStyle.Regular, GraphicsUnit unit = GraphicsUnit.Point)
        {
            return fonts.GetOrAdd((familyName, emSize, style, unit), key => new Font(key.Family, key.Size, key.Style, key.Unit));
        }

        public static Font CreateFont(FontFamily family, float emSize, FontStyle style = FontStyle.Regular, GraphicsUnit unit = GraphicsUnit.Point)
        {
            return CreateFont(family.Name, emSize, style, unit);
        }

        /// <summary>The prototype's family, size and unit in another style.</summary>
        public static Font CreateFont(Font prototype, FontStyle style)
        {
            return CreateFont(prototype.FontFamily.Name, prototype.Size, style, prototype.Unit);
        }

        /// <summary>The prototype's family, style and unit at another size.</summary>
        public static Font CreateFont(Font prototype, float emSize)
        {
            return CreateFont(prototype.FontFamily.Name, emSize, prototype.Style, prototype.Unit);
        }

        /// <summary>
        /// A font from its text form ("Segoe UI, 9pt, style=Bold"), optionally with another size or
        /// style; null when the text cannot be read.
        /// </summary>
        public static Font CreateFontFromString(string text, float? emSize, FontStyle? style)
        {
            if (string.IsNullOrWhiteSpace(text))
                return null;

            Font parsed;
            try
            {
                parsed = (Font)TypeDescriptor.GetConverter(typeof(Font)).ConvertFromInvariantString(text);
            }
            catch (Exception)
            {
                return null;
            }

            if (parsed == null)
                return null;

            using (parsed)
            {
                return CreateFont(parsed.FontFamily.Name, emSize ?? parsed.Size, style ?? parsed.Style, parsed.Unit);
            }
        }

        /// <summary>
        /// A size rounded to the nearest half point, so scaled sizes reuse the same cached fonts.
        /// </summary>
        public static float RoundSize(float emSize)
        {
            return (float)(Math.Round(emSize * 2, MidpointRounding.AwayFromZero) / 2);
        }

        /// <summary>
        /// Whether "<paramref name="familyName"/> Semibold" is installed; its name comes back in
        /// <paramref name="semiboldFontName"/>.
        /// </summary>
        public static bool SemiboldFontExists(string familyName, out string semiboldFontName)
        {
            semiboldFontName = semiboldNames.GetOrAdd(familyName ?? string.Empty, name =>
            {
                string candidate = name + " Semibold";
                using (var installed = new InstalledFontCollection())
                {
                    return installed.Families.Any(f => string.Equals(f.Name, candidate, StringComparison.OrdinalIgnoreCase)) ? candidate : null;
                }
            });

            return semiboldFontName != null;
        }

        /// <summary>
        /// The Semibold face of the family at that size where one is installed, else the bold style
        /// of the family.
        /// </summary>
        public static Font TryCreateSemiboldFont(string familyName, float emSize, FontStyle style = FontStyle.Regular)
        {
            return SemiboldFontExists(familyName, out string semiboldName)
                ? CreateFont(semiboldName, emSize, style)
                : CreateFont(familyName, emSize, style | FontStyle.Bold);
        }

        public static Font TryCreateSemiboldFont(Font prototype)
        {
            return TryCreateSemiboldFont(prototype.FontFamily.Name, prototype.SizeInPoints, prototype.Style);
        }

        /// <summary>
        /// The font GDI actually selects for <paramref name="font"/> (TextRenderer draws through GDI,
        /// which substitutes fonts it cannot use), so measurements match what is drawn.
        /// </summary>
        public static Font GetFontUsedByTextRenderer(Font font)
        {
            return textRendererFonts.GetOrAdd(font, f =>
            {
                try
                {
                    IntPtr hfont = f.ToHfont();
                    try
                    {
                        using (Font gdiFont = Font.FromHfont(hfont))
                        {
                            return CreateFont(gdiFont.FontFamily.Name, f.Size, f.Style, f.Unit);
                        }
                    }
                    finally
                    {
                        DeleteObject(hfont);
                    }
                }
                catch (Exception)
                {
                    return f;
                }
            });
        }

        [System.Runtime.InteropServices.DllImport("gdi32.dll")]
        private static extern bool DeleteObject(IntPtr hObject);
    }
}
