/*
 * Text helpers for macOS: counting leading whitespace, stripping accent marks, and measuring
 * per-character text extents with Core Text. GetTextExtents lays the string out as one line using
 * a font converted to Core Text and the shared default paragraph style, which is built once on
 * first use. The spell-checking flag is read from the user defaults on first access and then
 * cached for the rest of the process.
 */
namespace RenriVel.Common.UI;

using System;
using System.Linq;
using System.Text;
using System.Drawing;
using System.Drawing.Mac;
using System.Globalization;
using System.Collections.Generic;
using CoreText;
using Foundation;
using CoreGraphics;

/// <summary>
/// Provides utility methods for text operations on macOS.
/// </summary>
public static class CommonTextUtils
{
    /// <summary>
    /// Counts consecutive whitespace characters from start, stopping at the first non-whitespace
    /// character, at end, or at the string's end; for example "  ab" with start 0 and end 4 gives
    /// 2. The start index must not be negative when it is below end.
    /// </summary>
    public static int CalcWhites(
        this string text,
        int start,
        int end)
    {
        int whites = 0;

        for (int i = start; i < end && i < text.Length; i++)
        {
            if (!char.IsWhiteSpace(text[i]))
            {
                break;
            }

            ++whites;
        }

        return whites;
    }

    public static string RemoveDiacritics(this string text)
    {

        // Null and empty input are returned as they are, so callers get no exception and no new
        // string.
        if (string.IsNullOrEmpty(text))
        {
            return text;
        }

        // Decomposition splits an accented letter such as é into e followed by a combining accent,
        // which is a non-spacing mark and is dropped below; recomposing afterwards rejoins
        // anything that remains.
        var normalizedString = text.Normalize(NormalizationForm.FormD);
        var stringBuilder = new StringBuilder();

        foreach (var c in normalizedString)
        {
            var unicodeCategory = CharUnicodeInfo.GetUnicodeCategory(c);
            
            if (unicodeCategory != UnicodeCategory.NonSpacingMark)
            {
                stringBuilder.Append(c);
            }
        }

        return stringBuilder.ToString().Normalize(NormalizationForm.FormC);
    }

    public sealed class FontSelect : IDisposable
    {
        public FontSelect(
            IntPtr hdc,
            Font font)
        {
        }

        public void Dispose()
        {
        }

        public void Restore()
        {
        }
    }

    public static Tuple<float, float[]> GetTextExtents(
        IntPtr hdc,
        Font font,
        string text)
    {
        // Each entry ends up holding the right edge of the glyph that maps to that character,
        // measured from the line's start.
        float[] result = new float[text.Length];

        CTStringAttributes attributes = new CTStringAttributes();

        attributes.Font = font.ToCTFont();
        attributes.ParagraphStyle = DefaultParagraphStyle;

        float totalWidth = 0.0f;

        using (var ctLine = new CTLine(new NSAttributedString(
            text,
            attributes.Dictionary)))
        {
            foreach (var run in ctLine.GetGlyphRuns())
            {
                nint[] stringIndices = run.GetStringIndices();

                CGPoint[] positions = run.GetPositions();
                CGSize[] advances = run.GetAdvances();

                for (int i = 0; i < stringIndices.Length; ++i)
                {
                    // String indices map each glyph back to its source character, so characters
                    // that produce no glyph of their own keep a zero here.
                    int index = (int)stringIndices[i];
                    result[index] = (float)positions[i].X + (float)advances[i].Width;
                    totalWidth += (float)advances[i].Width;
                }

                run.Dispose();
            }
        }

        // Zero entries inherit the previous character's edge; for "ab" with glyph widths 7 and 6
        // the result is [7, 13] and the total is 13. An unset entry at index 0 stays zero.
        for (int i = 1; i < result.Length; ++i)
        {
            if (result[i] == 0.0f)
            {
                result[i] = result[i - 1];
            }
        }

        // Sorting makes the edges non-decreasing even when glyph runs are not laid out in string
        // order.
        Array.Sort(result);

        return new Tuple<float, float[]>(
            totalWidth,
            result.ToArray());
    }

    internal static CTParagraphStyle DefaultParagraphStyle
    {
        get
        {
            if (defaultParagraphStyle == null)
            {
                var settings = new CTParagraphStyleSettings();

                // With no explicit tab stops, every tab advances to the next multiple of 28
                // points.
                settings.DefaultTabInterval = 28;
                settings.TabStops = new CTTextTab[0];

                defaultParagraphStyle = new CTParagraphStyle(settings);
            }

            return defaultParagraphStyle;
        }
    }

    public static bool ContinuousSpellCheckingEnabled
    {
        get
        {
            if (!continuousSpellCheckingEnabledRead)
            {
                continuousSpellCheckingEnabledRead = true;

                var userDefaults = NSUserDefaults.StandardUserDefaults;
                var key = "NSAllowContinuousSpellChecking";

                // A missing key reads as false from BoolForKey, so the key's presence is checked
                // first and the default of true is kept when it is absent.
                if (userDefaults.StringForKey(key) != null)
                {
                    continuousSpellCheckingEnabled = userDefaults.BoolForKey(key);
                }
            }

            return continuousSpellCheckingEnabled;
        }
    }

    /// <summary>
    /// Cached paragraph style, created on the first read of DefaultParagraphStyle.
    /// </summary>
    private static CTParagraphStyle defaultParagraphStyle;

    /// <summary>
    /// Set once the user default has been read, so later changes to it are not picked up.
    /// </summary>
    private static bool continuousSpellCheckingEnabledRead = false;
    private static bool continuousSpellCheckingEnabled = true;
}
