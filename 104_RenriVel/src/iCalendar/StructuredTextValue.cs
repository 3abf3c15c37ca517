using System;
using System.Text;
using System.Collections.Generic;

namespace RenriVel.iCalendar
{
    /// <summary>
    /// Represents iCalendar structured text property value.
    /// </summary>
    /// <example>
    /// <code>
    /// string[][] structuredData = new string[2][];
    /// structuredData[0] = new string[] { "33 Beacon Street", "Suite 33", "Cambridge, MA, 33333", "US" };
    /// structuredData[1] = new string[] { "33 Main Avenue", "Suite 44", "Boston, BO, 44444", "US" };
    ///
    /// StructuredTextValue ctxt = new StructuredTextValue(structuredData);
    /// 
    /// // ctxt.Data = "33 Beacon Street\\nSuite 33\\nCambridge, MA, 33333\\nUS,
    /// // 33 Main Avenue\\nSuite 44\\nBoston, BO, 44444\\nUS"
    /// </code>
    /// </example>
    public sealed class StructuredTextValue : Value
    {
        /// <summary>
        /// List of escapable characters in structured text as defined in iCalendar RFC.
        /// </summary>
        private static readonly char[] escapableChars = new char[] {
            '\\',
            ';',
            ',',
            '\n'
        };

        /// <summary>
        /// Cached property value.
        /// </summary>
        private string[][] cachedValue;

        /// <summary>
        /// Initializes new instance of StructuredTextValue. Multiple fields of this text type
        /// are separated with escaped semicolon(\;) and multiple text fields within the same
        /// text type field are separated with escaped comma (\,). I.e.  a list of street 
        /// addresses could be represented as:
        /// 
        /// 33 Beacon Street\nSuite 33\nCambridge, MA, 33333\nUS,
        /// 33 Main Avenue\nSuite 44\nBoston, BO, 44444\nUS
        /// </summary>
        /// <param name="data">Unescaped iCalendar structured text property value string.</param>
        public StructuredTextValue(string data)
        {
            // The text is stored as given and parsed at once, so StructuredData matches Data from
            // the start.
            this.data = data;

            CacheValue();
        }

        /// <summary>
        /// Initializes new instance of StructuredTextValue.
        /// </summary>
        /// <param name="structuredData">Structured text property value.</param>
        /// <example>
        /// <code>
        /// string[][] structuredData = new string[2][];
        /// structuredData[0] = new string[] { "33 Beacon Street", "Suite 33", "Cambridge, MA, 33333", "US" };
        /// structuredData[1] = new string[] { "33 Main Avenue", "Suite 44", "Boston, BO, 44444", "US" };
        ///
        /// StructuredTextValue ctxt = new StructuredTextValue(structuredData);
        /// 
        /// // ctxt.Data = "33 Beacon Street\\nSuite 33\\nCambridge, MA, 33333\\nUS,
        /// // 33 Main Avenue\\nSuite 44\\nBoston, BO, 44444\\nUS"
        /// </code>
        /// </example>
        public StructuredTextValue(string[][] structuredData)
        {
            // The setter escapes the array into Data and keeps the array itself as the cached
            // form.
            StructuredData = structuredData;
        }

        /// <summary>
        /// Gets or sets the property value in unescaped form.
        /// </summary>
        public string[][] StructuredData
        {
            get
            {
                return cachedValue;
            }

            set
            {
                // Data must be written before the cache so that both describe the same value.
                data = EscapeString(value);
                cachedValue = value;
            }
        }

        /// <summary>
        /// Caches property value in structured form.
        /// </summary>
        protected override void CacheValue()
        {
            cachedValue = UnescapeString(data);
        }

        /// <summary>
        /// Equality compares the escaped Data text. Two values that escape to the same string are
        /// equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            StructuredTextValue value = obj as StructuredTextValue;

            if (value != null)
            {
                return value.Data.Equals(Data);
            }
            else
            {
                return base.Equals(obj);
            }
        }

        /// <summary>
        /// Hashes the same Data text that Equals compares, which keeps the two consistent.
        /// </summary>
        public override int GetHashCode()
        {
            return Data.GetHashCode();
        }

        /// <summary>
        /// Converts escaped iCalendar value string to unescaped.
        /// </summary>
        /// <param name="input">Escaped iCalendar value string.</param>
        /// <returns>Unescaped iCalendar value string.</returns>
        private static string[][] UnescapeString(string input)
        {
            int pos = 0;
            // fix is the offset from an index in input to the same character in the builder. It
            // falls as characters are cut from the builder's front.
            int fix = 0;
            // This local list leaves out '\n', so raw newlines are kept as text.
            char[] escapableChars = new char[] { '\\', ';', ',' };
            StringBuilder unescaped = new StringBuilder(input);
            List<string> fields = new List<string>();
            List<string[]> groups = new List<string[]>();
            while (pos < input.Length && (pos = input.IndexOfAny(escapableChars, pos)) != -1)
            {
                if (input[pos] == ',')
                {
                    fields.Add(unescaped.ToString(0, pos + fix));
                    unescaped.Remove(0, pos + fix + 1);
                    // Example with "ab,c": the comma at 2 cuts 3 characters, so fix becomes -3 and
                    // input index 3 maps to builder index 0.
                    fix -= pos + fix + 1;
                    ++pos;
                }
                else if (input[pos] == ';')
                {
                    fields.Add(unescaped.ToString(0, pos + fix));
                    unescaped.Remove(0, pos + fix + 1);
                    fix -= pos + fix + 1;
                    ++pos;

                    groups.Add(fields.ToArray());
                    fields.Clear();
                }
                else
                {
                    if (pos + 1 < input.Length)
                    {
                        // "\n" or "\N" turns into a real newline. Any other escaped character is
                        // kept literally once its backslash is removed.
                        if (input[pos + 1] == 'n' || input[pos + 1] == 'N')
                        {
                            unescaped[pos + fix + 1] = '\n';
                        }
                    }
                    unescaped.Remove(pos + fix, 1);
                    --fix;
                    // Skips the escaped character, so an escaped ',' or ';' never splits a field.
                    pos += 2;
                }
            }
            // Whatever is left after the last separator becomes the final field of the final
            // group.
            fields.Add(unescaped.ToString());
            groups.Add(fields.ToArray());

            return groups.ToArray();
        }

        /// <summary>
        /// Escapes string according to iCalendar specifications.
        /// </summary>
        /// <param name="structuredData">Structured text property value.</param>
        /// <returns>Escaped iCalendar value string.</returns>
        private static string EscapeString(string[][] structuredData)
        {
            // An empty outer array writes as an empty string.
            if (structuredData.Length == 0)
            {
                return String.Empty;
            }

            StringBuilder escapedStr = new StringBuilder();
            // fix is the builder index where the current field begins, plus the backslashes
            // inserted into it so far.
            int fix = 0;
            foreach (string[] group in structuredData)
            {
                foreach (string subGroup in group)
                {
                    escapedStr.Append(subGroup);
                    int pos = subGroup.IndexOfAny(escapableChars);
                    while (pos != -1)
                    {
                        // A raw newline becomes "\n": the character turns into 'n' and then gets a
                        // backslash in front of it.
                        if (escapedStr[pos + fix] == '\n')
                        {
                            escapedStr[pos + fix] = 'n';
                        }
                        escapedStr.Insert(pos + fix, '\\');
                        ++fix;
                        // The search runs on the unescaped field, so an inserted backslash is
                        // never matched again.
                        pos = subGroup.IndexOfAny(escapableChars, pos + 1);
                    }
                    // Moves past the field and the comma about to follow it, so fix points at the
                    // start of the next field.
                    fix += subGroup.Length + 1;
                    escapedStr.Append(',');
                } // foreach (string subGroup in group) 
                
                // Swaps the trailing comma for the group separator.
                escapedStr.Remove(escapedStr.Length - 1, 1);
                escapedStr.Append(';');
            } // foreach (string[] group in structuredData)            
            
            escapedStr.Remove(escapedStr.Length - 1, 1);
            // Carriage returns are dropped, so "\r\n" in a field comes out as "\n".
            escapedStr.Replace("\r", String.Empty);

            return escapedStr.ToString();
        }

        public override object Clone()
        {
            return new TextValue(data, true);
        }
    }
}
