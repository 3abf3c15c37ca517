/*
 * Parses vNote text into note objects, one component per call. LoadNote fills a VNOTE or VJOURNAL
 * the caller supplies, while ReadNote picks the type from the BEGIN line; both hand the body to
 * LoadProperties. LoadProperty splits each property line into name and parameters, and uses
 * ENCODING and CHARSET to decode the value. It then passes the text to CreateNoteProperty or
 * CreateJournalProperty by component type. Parse errors surface as FormatException, after which
 * Recover can skip to the next END line.
 */
using System;
using System.Buffers;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using RenriVel.VObject.Properties;

namespace RenriVel.VObject
{
    /// <summary>
    /// Reads a single VNOTE (vNote 1.1) or VJOURNAL component from text. Note properties become
    /// NoteProperties types and journal properties CalendarProperties types; values are text
    /// (unescaped, quoted-printable or base64 decoded) or, for the date properties, date-times.
    /// </summary>
    internal class NoteReader : VObjectReader
    {
        /// <summary>
        /// Only the basic forms are accepted; ParseDateTime strips a trailing Z before matching, so
        /// UTC values fit these too.
        /// </summary>
        private static readonly string[] dateTimeFormats = ["yyyyMMdd'T'HHmmss", "yyyyMMdd"];

        public NoteReader(TextReader reader)
            : base(reader)
        {
        }

        /// <summary>
        /// Reads the component into the given note, whose name says which component is expected.
        /// </summary>
        /// <exception cref="FormatException">The text is not a well-formed component of that name.</exception>
        public void LoadNote(NoteBase note)
        {
            string line;
            do
            {
                line = ReadLine();
            } while (line == string.Empty);

            // The BEGIN line must name exactly the component passed in, ignoring case and
            // surrounding spaces. Loading a VJOURNAL into a Note therefore fails instead of mixing
            // types; running out of text here is also an error.
            if (line == null || !line.Trim().Equals("BEGIN:" + note.Name, StringComparison.OrdinalIgnoreCase))
                throw new FormatException();

            LoadProperties(note);
        }

        /// <summary>
        /// Reads the next component, a VNOTE or a VJOURNAL as its BEGIN line names it; null at the end of the text.
        /// </summary>
        /// <exception cref="FormatException">The text is not a well-formed VNOTE or VJOURNAL.</exception>
        public NoteBase ReadNote()
        {
            string line;
            do
            {
                line = ReadLine();
            } while (line == string.Empty);

            // Running out of text before any BEGIN line is the normal end of a stream of notes,
            // not an error.
            if (line == null)
                return null;
            line = line.Trim();
            if (!line.StartsWith("BEGIN:", StringComparison.OrdinalIgnoreCase))
                throw new FormatException();
            // Everything after the six characters of "BEGIN:" is the name; upper-casing it lets
            // "begin:vnote" pass.
            string name = line.Substring(6).ToUpperInvariant();
            if (name != NoteBase.NoteName && name != NoteBase.JournalName)
                throw new FormatException();

            var note = NoteBase.Create(name);
            LoadProperties(note);
            return note;
        }

        private void LoadProperties(NoteBase note)
        {
            string line;
            // Existing properties are dropped, so loading replaces rather than merges.
            note.Properties.Clear();
            var parameterFactory = NoteParameterFactoryBase.Create(note);
            while ((line = ReadLineUpToValue()) != null)
            {
                // The prefix from ReadLineUpToValue is compared with "BEGIN:" and "END:", so a
                // nested component is rejected and an END line closes this one. ReadLine then
                // reads off the rest of that END line.
                if (line.Equals("BEGIN:", StringComparison.OrdinalIgnoreCase))
                    throw new FormatException();
                if (line.Equals("END:", StringComparison.OrdinalIgnoreCase))
                {
                    ReadLine();
                    return;
                }
                note.Properties.Add(LoadProperty(note, parameterFactory, line));
            }
            throw new FormatException();
        }

        /// <summary>
        /// Tries to recover from a corrupted note by skipping past the next END line, leaving the
        /// reader positioned for the next note.
        /// </summary>
        public void Recover()
        {
            string line;
            do
            {
                // Stops at the end of input or once a line starting with END: has been consumed,
                // so the next read begins after it.
                if (EndOfStream)
                    break;

                line = ReadLine();
            } while (line != null && !line.StartsWith("END:", StringComparison.OrdinalIgnoreCase));
        }

        private Property LoadProperty(NoteBase note, NoteParameterFactoryBase parameterFactory, string line)
        {
            int index = 0;
            while (index < line.Length && IsNameCharacter(line[index]))
                index++;
            // The name runs up to the first character IsNameCharacter rejects. An empty name, or
            // one that reaches the end of the line without a ':', is malformed.
            if (index == 0 || index == line.Length)
                throw new FormatException();
            // Upper-casing here lets the PropertyName switch and the "ATTACH" check match names
            // written in any case.
            string name = line.Substring(0, index).ToUpperInvariant();

            var parameters = new ParameterCollection();
            string? encoding = null;
            string? charset = null;
            // Each ';' starts one parameter. For "SUMMARY;LANGUAGE=en;CHARSET=UTF-8:", the name is
            // SUMMARY, LANGUAGE keeps the value en, charset becomes UTF-8, and the loop stops at
            // ':'.
            while (line[index] == ';')
            {
                int start = ++index;
                while (index < line.Length && IsNameCharacter(line[index]))
                    index++;
                if (index == line.Length)
                    throw new FormatException();
                string parameterName = line.Substring(start, index - start);
                string parameterValue = string.Empty;
                if (line[index] == '=')
                {
                    index++;
                    // A quoted value runs to the next double quote and may contain ';' or ':'. For
                    // LANGUAGE="a;b" the value is a;b, and index moves past the closing quote.
                    if (index < line.Length && line[index] == '"')
                    {
                        int end = line.IndexOf('"', index + 1);
                        if (end == -1)
                            throw new FormatException();
                        parameterValue = line.Substring(index + 1, end - index - 1);
                        index = end + 1;
                    }
                    else
                    {
                        // An unquoted value ends at the next ';' or ':', and index is left on that
                        // character for the loop condition or the ':' check.
                        int end = line.IndexOfAny([';', ':'], index);
                        if (end == -1)
                            throw new FormatException();
                        parameterValue = line.Substring(index, end - index);
                        index = end;
                    }
                }
                if (index == line.Length)
                    throw new FormatException();

                // ENCODING and CHARSET only say how the value is written, so they are used here and
                // not kept with the property.
                if (parameterName.Equals("ENCODING", StringComparison.OrdinalIgnoreCase))
                    encoding = parameterValue;
                else if (parameterName.Equals("CHARSET", StringComparison.OrdinalIgnoreCase))
                    charset = parameterValue;
                else
                    parameters.Add(parameterFactory.Create(parameterName, parameterValue));
            }
            // After the last parameter, only ':' may come; any other character, such as text after
            // a closing quote, is malformed.
            if (line[index] != ':')
                throw new FormatException();

            // A vNote attachment is inline base64 data or a URI, as NoteConvert reads it back.
            if (name == "ATTACH" && note is Note)
            {
                // For a VNOTE, ATTACH bypasses ReadValueText and ignores CHARSET. With ENCODING
                // BASE64 or B, the value becomes binary data once spaces are removed; otherwise it
                // is taken as an unescaped URI.
                string value = ReadUnfoldedLine();
                return new XProperty(name, parameters, encoding is not null && (encoding.Equals("BASE64", StringComparison.OrdinalIgnoreCase) || encoding.Equals("B", StringComparison.OrdinalIgnoreCase))
                    ? new Values.Binary(Convert.FromBase64String(value.Replace(" ", string.Empty))) : new Values.Uri(Unescape(value)));
            }

            string text = ReadValueText(encoding, charset);
            return note is Journal
                ? CreateJournalProperty(name, parameters, text)
                : CreateNoteProperty(name, parameters, text);
        }

        private string ReadValueText(string? encoding, string? charset)
        {
            string line = ReadUnfoldedLine();
            // Without CHARSET the bytes are read as UTF-8; an unknown charset name makes
            // Encoding.GetEncoding throw.
            var textEncoding = charset is null ? System.Text.Encoding.UTF8 : System.Text.Encoding.GetEncoding(charset);
            if (string.Equals(encoding, "QUOTED-PRINTABLE", StringComparison.OrdinalIgnoreCase))
            {
                // A trailing equals sign is a soft line break: the next physical line continues the value.
                while (line.Length > 0 && line[line.Length - 1] == '=')
                    line = line + "\r\n" + ReadLine();
                // The text is turned into bytes first and only then decoded through the charset,
                // so a multi-byte character spread over several =XX codes comes out whole.
                var decoded = line.DecodeQuotedPrintable();
                // CR is dropped and LF becomes the two characters \n, so the later Unescape turns
                // each line break into CRLF. For example, "a=0D=0Ab" becomes "a\nb" here and
                // "a\r\nb" after Unescape.
                line = textEncoding.GetString(decoded.Array!, decoded.Offset, decoded.Count).Replace("\r", string.Empty).Replace("\n", @"\n");
                // The decoded array goes back to ArrayPool<byte>.Shared once the string exists, so
                // decoded must not be read after this line.
                ArrayPool<byte>.Shared.Return(decoded.Array!);
            }
            else if (string.Equals(encoding, "BASE64", StringComparison.OrdinalIgnoreCase) || string.Equals(encoding, "B", StringComparison.OrdinalIgnoreCase))
            {
                // Spaces are removed before base64 decoding; escapes in the resulting text are
                // still undone afterwards by the property builders.
                line = textEncoding.GetString(Convert.FromBase64String(line.Replace(" ", string.Empty)));
            }
            return line;
        }

        private static Property CreateNoteProperty(string name, ParameterCollection parameters, string text)
        {
            // The name was upper-cased in LoadProperty before this comparison. Date properties get
            // DateTime values and CATEGORIES a list, while unknown names are kept as an XProperty
            // holding unescaped text rather than rejected.
            switch (name)
            {
                case NoteProperties.Version.PropertyName:
                    return new NoteProperties.Version(parameters, Unescape(text));
                case NoteProperties.ProdId.PropertyName:
                    return new NoteProperties.ProdId(parameters, Unescape(text));
                case NoteProperties.Summary.PropertyName:
                    return new NoteProperties.Summary(parameters, Unescape(text));
                case NoteProperties.Body.PropertyName:
                    return new NoteProperties.Body(parameters, Unescape(text));
                case NoteProperties.AlternateDescription.PropertyName:
                    return new NoteProperties.AlternateDescription(parameters, Unescape(text));
                case NoteProperties.Categories.PropertyName:
                    return new NoteProperties.Categories(parameters, SplitList(text));
                case NoteProperties.Class.PropertyName:
                    return new NoteProperties.Class(parameters, Unescape(text));
                case NoteProperties.Uid.PropertyName:
                    return new NoteProperties.Uid(parameters, Unescape(text));
                case NoteProperties.Created.PropertyName:
                    return new NoteProperties.Created(parameters, ParseDateTime(text));
                case NoteProperties.DtStamp.PropertyName:
                    return new NoteProperties.DtStamp(parameters, ParseDateTime(text));
                case NoteProperties.LastModified.PropertyName:
                    return new NoteProperties.LastModified(parameters, ParseDateTime(text));
                default:
                    return new XProperty(name, parameters, new Values.Text(Unescape(text)));
            }
        }

        private static Property CreateJournalProperty(string name, ParameterCollection parameters, string text)
        {
            // Journal properties go through CalendarPropertyFactory. The four date names, DTSTART
            // included, keep whether the text was a date or a date-time.
            Value[] values = name switch
            {
                "CREATED" or "DTSTAMP" or "LAST-MODIFIED" or "DTSTART" => [ParseDateTimeValue(text)],
                "CATEGORIES" => Array.ConvertAll(SplitList(text), t => (Value)new Values.Text(t)),
                _ => [new Values.Text(Unescape(text))],
            };
            return new CalendarPropertyFactory().Create(name, parameters, values);
        }

        private static Value ParseDateTimeValue(string text)
        {
            var value = ParseDateTime(text);
            // Eight characters is exactly the yyyyMMdd form, which becomes a Date. A 15-character
            // yyyyMMdd'T'HHmmss value, or one ending in Z, becomes a DateTime.
            return text.Trim().Length == 8 ? new Values.Date(value) : new Values.DateTime(value);
        }

        /// <summary>
        /// Parses a basic-format date or date-time; a trailing Z makes it UTC.
        /// </summary>
        private static System.DateTime ParseDateTime(string text)
        {
            text = text.Trim();
            // Z is matched in either case and removed, since the formats have no zone.
            // AssumeUniversal with AdjustToUniversal then gives kind Utc, while text without Z
            // gets kind Unspecified; any other shape makes ParseExact throw FormatException.
            bool utc = text.EndsWith("Z", StringComparison.OrdinalIgnoreCase);
            return System.DateTime.ParseExact(utc ? text.Substring(0, text.Length - 1) : text, dateTimeFormats,
                CultureInfo.InvariantCulture, utc ? DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal : DateTimeStyles.None);
        }

        /// <summary>
        /// Splits a comma separated text list, unescaping each item.
        /// </summary>
        private static string[] SplitList(string text)
        {
            var items = new List<string>();
            var item = new StringBuilder();
            for (int i = 0; i < text.Length; i++)
            {
                // An escaped pair is copied unchanged so "\," does not split, and Unescape
                // resolves it per item. "a\,b,c" gives "a,b" and "c"; empty text gives one empty
                // item.
                if (text[i] == '\\' && i + 1 < text.Length)
                {
                    item.Append(text[i]).Append(text[++i]);
                }
                else if (text[i] == ',')
                {
                    items.Add(Unescape(item.ToString()));
                    item.Clear();
                }
                else
                {
                    item.Append(text[i]);
                }
            }
            items.Add(Unescape(item.ToString()));
            return items.ToArray();
        }

        /// <summary>
        /// Undoes the text escapes: \n or \N for a line break, and \\, \; and \, for the character itself.
        /// </summary>
        private static string Unescape(string text)
        {
            // Text with no backslash is returned as is, without building a copy.
            if (text.IndexOf('\\') == -1)
                return text;
            var result = new StringBuilder(text.Length);
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                if (c == '\\' && i + 1 < text.Length)
                {
                    char next = text[++i];
                    // \n and \N become CRLF, and any other escaped character stands for itself, so
                    // \; gives ; and \\ gives \. A backslash at the very end is kept.
                    result.Append(next is 'n' or 'N' ? "\r\n" : next.ToString());
                }
                else
                {
                    result.Append(c);
                }
            }
            return result.ToString();
        }
    }
}
