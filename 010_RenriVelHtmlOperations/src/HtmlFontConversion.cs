/*
 * Converts between font sizes and a 1–7 HTML size scale held in HtmlFontSize, and from that enum
 * to CSS size keywords. FontSizeToHtml buckets a point or pixel size into the scale.
 * FontSizeFromHtml maps each step back to the lowest point size of its bucket. HtmlFontSizeString
 * names an enum value as a keyword, and falls back to point-size ranges for values it has no case
 * for. The methods are static and keep no state.
 */
using System.Drawing;

namespace RenriVel.HtmlOperations
{
    public static class HtmlFontConversion
    {
        public static string HtmlFontSizeString(HtmlFontSize fontSize)
        {
            // The empty string marks that no keyword has been found yet; Default and any value
            // without a case leave it empty, which sends them to the numeric ranges below.
            string retString = string.Empty;
            switch (fontSize)
            {
                case (HtmlFontSize.xxSmall):
                    retString = "xx-small";
                    break;
                case (HtmlFontSize.xSmall):
                    retString = "x-small";
                    break;
                case (HtmlFontSize.Small):
                    retString = "small";
                    break;
                case (HtmlFontSize.Medium):
                    retString = "medium";
                    break;
                case (HtmlFontSize.Large):
                    retString = "large";
                    break;
                case (HtmlFontSize.xLarge):
                    retString = "x-large";
                    break;
                case (HtmlFontSize.xxLarge):
                    retString = "xx-large";
                    break;
                case (HtmlFontSize.Default):
                    retString = string.Empty;
                    break;
            }

            if (retString == string.Empty)
            {
                // Here the enum's integer value is read as a point size: an unmatched value of 20
                // falls in 18–24 and gives large, and anything below 8 gives xx-small.
                if ((int)fontSize < 8)
                {
                    retString = "xx-small";
                }
                else if ((int)fontSize >= 8 && (int)fontSize < 10)
                {
                    retString = "x-small";
                }
                else if ((int)fontSize >= 10 && (int)fontSize < 12)
                {
                    retString = "small";
                }
                else if ((int)fontSize >= 14 && (int)fontSize < 18)
                {
                    retString = "medium";
                }
                else if ((int)fontSize >= 18 && (int)fontSize < 24)
                {
                    retString = "large";
                }
                else if ((int)fontSize >= 24 && (int)fontSize < 36)
                {
                    retString = "x-large";
                }
                else if ((int)fontSize >= 36)
                {
                    retString = "xx-large";
                }
            }

            return retString;
        }

        /// <summary>
        /// Buckets a point size into the HTML 1–7 scale, e.g. 16pt gives 4 and 40pt gives 7. Units
        /// other than Pixel are taken as points unchanged.
        /// </summary>
        public static HtmlFontSize FontSizeToHtml(this float fontSize, GraphicsUnit unit)
        {
            int size = 0;

            if (unit == GraphicsUnit.Pixel)
            {
                // Pixels are taken at 96 DPI: 24 becomes 18pt, so size 5.
                fontSize = fontSize * 72f / 96f;
            }
            // Each bound is inclusive below and exclusive above: 11.9 gives 2 and 12 gives 3.
            // Anything from 36 up gives 7, and so does NaN, which fails every comparison.
            if (fontSize < 10)
            {
                size = 1;
            }
            else if (fontSize < 12)
            {
                size = 2;
            }
            else if (fontSize < 14)
            {
                size = 3;
            }
            else if (fontSize < 18)
            {
                size = 4;
            }
            else if (fontSize < 24)
            {
                size = 5;
            }
            else if (fontSize < 36)
            {
                size = 6;
            }
            else
            {
                size = 7;
            }

            // The result is always one of 1 through 7, cast to the enum.
            return (HtmlFontSize)size;
        }

        public static float FontSizeFromHtml(HtmlFontSize fontSize)
        {
            // The enum's integer value is used, so the result depends on those numbers and not on
            // the member names.
            return FontSizeFromHtml((int)fontSize);
        }

        public static float FontSizeFromHtml(int fontSize)
        {
            float retSize = 0;
            // Each step gives the lowest point size of its bucket in FontSizeToHtml, so a round
            // trip keeps the step: 5 gives 18pt, and 18pt gives 5 again. Values outside 1–7 give
            // 12pt, the size for step 3.
            switch (fontSize)
            {
                case (1):
                    retSize = 8;
                    break;
                case (2):
                    retSize = 10;
                    break;
                case (3):
                    retSize = 12;
                    break;
                case (4):
                    retSize = 14;
                    break;
                case (5):
                    retSize = 18;
                    break;
                case (6):
                    retSize = 24;
                    break;
                case (7):
                    retSize = 36;
                    break;
                default:
                    retSize = 12;
                    break;
            }

            return retSize;
        }
    }
}
