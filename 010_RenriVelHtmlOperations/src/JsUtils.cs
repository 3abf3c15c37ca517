/*
 * Escapes text for use inside JavaScript string literals. JavaScriptStringEncode and its
 * StringBuilder form escape the characters chosen by CharRequiresJavaScriptEncoding, which also
 * include <, >, & and a few Unicode separators, and they emit those characters through
 * AppendEncodedCharacter. The NoXmlEmbed variants, including the in-place StringBuilder form,
 * escape only backslash, the selected quote and control characters, and they let the other quote
 * and <, >, & through. JSUnescape reverses part of that escaping, and the ToJS overloads format
 * booleans and numbers as invariant-culture literals.
 */
namespace RenriVel.HtmlOperations
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Text;

    public static class JsUtils
    {
        public static string JavaScriptStringEncode(string s)
        {
            // Null and empty input both give an empty string, never null.
            if (string.IsNullOrEmpty(s))
            {
                return string.Empty;
            }

            StringBuilder sb = null;

            int startIndex = 0;
            int count = 0;
            for (int i = 0; i < s.Length; i++)
            {
                // Append Unicode characters to the string builder;
                char c = s[i];

                if (CharRequiresJavaScriptEncoding(c))
                {
                    if (sb == null)
                    {
                        sb = new StringBuilder(s.Length + 5);
                    }

                    if (count > 0)
                    {
                        sb.Append(s, startIndex, count);
                    }

                    // The escaped character itself is skipped: the next run of plain characters
                    // begins right after it.
                    startIndex = i + 1;
                    count = 0;

                    AppendEncodedCharacter(sb, c);
                }
                else
                {
                    count++;
                }
            }

            // Nothing needed escaping, so the input instance is returned without copying.
            if (sb == null)
            {
                return s;
            }

            // Flushes the run of plain characters that follows the last escape.
            if (count > 0)
            {
                sb.Append(s, startIndex, count);
            }

            return sb.ToString();
        }

        /// <summary>
        /// Same run-based scan as JavaScriptStringEncode, but appends to the caller's builder; null
        /// or empty input appends nothing.
        /// </summary>
        public static void AppendJavaScriptStringEncode(this StringBuilder b, string s)
        {
            if (string.IsNullOrEmpty(s))
            {
                return;
            }

            int startIndex = 0;
            int count = 0;
            for (int i = 0; i < s.Length; i++)
            {
                // Append Unicode characters to the string builder;
                char c = s[i];

                if (CharRequiresJavaScriptEncoding(c))
                {
                    if (count > 0)
                    {
                        b.Append(s, startIndex, count);
                    }

                    startIndex = i + 1;
                    count = 0;

                    AppendEncodedCharacter(b, c);
                }
                else
                {
                    count++;
                }
            }

            if (count > 0)
            {
                b.Append(s, startIndex, count);
            }
        }

        static void AppendEncodedCharacter(StringBuilder b, Char c)
        {
            switch (c)
            {
                case '\r':
                    b.Append(@"\r");
                    return;
                case '\t':
                    b.Append(@"\t");
                    return;
                case '\"':
                    b.Append("\\\"");
                    return;
                case '\'':
                    b.Append(@"\'");
                    return;
                case '\\':
                    b.Append(@"\\");
                    return;
                case '\n':
                    b.Append(@"\n");
                    return;
                case '\b':
                    b.Append(@"\b");
                    return;
                case '\f':
                    b.Append("\\f");
                    return;
                case '\0':
                    b.Append(@"\0");
                    return;
            }

            AppendCharAsUnicodeJavaScript(b, c);
        }

        static void AppendCharAsUnicodeJavaScript(StringBuilder builder, Char c)
        {
            builder.Append(@"\u");
            // A char never exceeds 0xFFFF, so x4 always yields exactly four lowercase hex digits.
            builder.Append(((int)c).ToString("x4", CultureInfo.InvariantCulture));
        }

        static bool CharRequiresJavaScriptEncoding(char c)
            => c < ' '                                  // Control characters
                || c == '"'                             // Quote
                || c == '\\'                            // Backslash
                || c == '\''                            // Single Quote
                || c == '<'
                || c == '>'
                || c == '&'
                || c == '\u0085'
                || c == '\u2028'
                || c == '\u2029'
                || c == '\u05F4'
            ;

        public static string JavaScriptStringEncodeNoXmlEmbed(this string s, bool useDoubleQuotesInsteadOfSingleQuotes = false)
        {
            if (string.IsNullOrEmpty(s))
            {
                return string.Empty;
            }

            StringBuilder sb = null;

            int startIndex = 0;
            int count = 0;
            char quote = useDoubleQuotesInsteadOfSingleQuotes ? '\"' : '\'';
            for (int i = 0; i < s.Length; i++)
            {
                // Append Unicode characters to the string builder;
                char c = s[i];

                if (c == quote
                    || c == '\r'
                    || c == '\n'
                    || c == '\\'
                    || c < ' '
                   )
                {
                    if (sb == null)
                    {
                        sb = new StringBuilder(s.Length + 5);
                    }

                    if (count > 0)
                    {
                        sb.Append(s, startIndex, count);
                    }

                    startIndex = i + 1;
                    count = 0;

                    switch (c)
                    {
                        case '\r':
                            sb.Append(@"\r");
                            continue;
                        case '\t':
                            sb.Append(@"\t");
                            continue;
                        case '\"':
                            sb.Append("\\\"");
                            continue;
                        case '\'':
                            sb.Append(@"\'");
                            continue;
                        case '\\':
                            sb.Append(@"\\");
                            continue;
                        case '\n':
                            sb.Append(@"\n");
                            continue;
                        case '\b':
                            sb.Append(@"\b");
                            continue;
                        case '\f':
                            sb.Append("\\f");
                            continue;
                        case '\0':
                            sb.Append(@"\0");
                            continue;
                    }

                    AppendCharAsUnicodeJavaScript(sb, c);
                }
                else
                {
                    count++;
                }
            }

            if (sb == null)
            {
                return s;
            }

            if (count > 0)
            {
                sb.Append(s, startIndex, count);
            }

            return sb.ToString();
        }

        public static void AppendJavaScriptStringEncodeNoXmlEmbed(this StringBuilder b, string s, bool useDoubleQuotesInsteadOfSingleQuotes = false)
        {
            if (string.IsNullOrEmpty(s))
            {
                return;
            }

            b.EnsureCapacity(Math.Max(0, (s.Length + s.Length / 100) - (b.Capacity - b.Length)));
            foreach (char c in s)
            {
                switch (c)
                {
                    case '\\':
                        b.Append(@"\\");
                        continue;
                    case '\r':
                        b.Append(@"\r");
                        continue;
                    case '\n':
                        b.Append(@"\n");
                        continue;
                    case '\t':
                        b.Append(@"\t");
                        continue;
                    case '\'' when !useDoubleQuotesInsteadOfSingleQuotes:
                        b.Append(@"\'");
                        continue;
                    case '"' when useDoubleQuotesInsteadOfSingleQuotes:
                        b.Append(@"\""");
                        continue;
                    case '\0':
                        b.Append(@"\0");
                        continue;
                }

                if (c < ' ')
                {
                    b.AppendFormat(@"\u{0:x4}", (int)c);
                }
                else
                {
                    b.Append(c);
                }
            }
        }

        /// <summary>
        /// Escapes the whole builder through successive Replace calls. Doubling backslashes must
        /// come first, or the backslashes added by the later replacements would be doubled as well.
        /// Only the selected quote kind is escaped afterwards.
        /// </summary>
        public static void EncodeJavascriptStringInPlaceNoXmlEmbed(this StringBuilder sb, bool useDoubleQuotesInsteadOfSingleQuotes = false)
        {
            sb.Replace(@"\", @"\\")
                .Replace("\r\n", @"\r\n")
                .Replace("\r", @"\r")
                .Replace("\n", @"\n")
                .Replace("\t", @"\t");

            if (!useDoubleQuotesInsteadOfSingleQuotes)
            {
                sb.Replace(@"'", @"\'");
            }
            else
            {
                sb.Replace("\"", "\\\"");
            }

            Dictionary<string, string>? history = null;
            // CR, LF and tab have already been replaced, so this pass only collects the remaining
            // control characters. Replacements are gathered in a dictionary, which keeps each
            // distinct character once, and are applied after the loop, because replacing while
            // enumerating GetChunks would change the builder being enumerated.
            foreach (var item in sb.GetChunks())
            {
                var span = item.Span;

                for (var i = 0; i < span.Length; i++)
                {
                    char c = span[i];
                    if (c == '\0')
                    {
                        (history ??= [])["\0"] = @"\0";
                    }
                    if (c < ' ')
                    {
                        (history ??= [])[c.ToString()] = @"\u" + ((int)c).ToString("x4", CultureInfo.InvariantCulture);
                    }
                }
            }

            if (history != null)
            {
                foreach (var (oldValue, newValue) in history)
                {
                    sb.Replace(oldValue, newValue);
                }
            }
        }

        public static void JSUnescape(this StringBuilder sb)
        {
            sb.Replace(@"\\", @"\")
            .Replace(@"\r\n", "\r\n")
            .Replace(@"\r", "\r")
            .Replace(@"\n", "\n")
            .Replace(@"\t", "\t")
            .Replace("\\\"", "\"");
        }

        /// <summary>
        /// Lowercase JavaScript boolean literals.
        /// </summary>
        public static string ToJS(this bool value) => value ? "true" : "false";
        public static string ToJS(this int value) => value.ToString(CultureInfo.InvariantCulture);
        /// <summary>
        /// Invariant culture keeps '.' as the decimal separator, so 1.5 is written 1.5 even when
        /// the current culture uses a comma.
        /// </summary>
        public static string ToJS(this double value) => value.ToString(CultureInfo.InvariantCulture);
        public static string ToJS(this float value) => value.ToString(CultureInfo.InvariantCulture);
    }
}
