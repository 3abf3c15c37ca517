using System;
using System.Collections.Generic;
using System.Text;
namespace RenriVel.iCalendar
{
    /// <summary>
    /// A data type that represents a structured text iCalendar values.
    /// </summary>
    public sealed class StructuredTextValue : Value
    {
        /// <summary>
        ///     A storage for <see cref="StructuredData"/>.
        /// </summary>
        string[][] cachedValue;

        /// <summary>
        ///     Initializes a new intance of the <see cref="StructuredTextValue"/> class.
        /// </summary>
        public StructuredTextValue(string data)
        {
            // Data is stored first because CacheValue reads it; the structured form is then
            // rebuilt from it by splitting on commas and semicolons.
            this.data = data;
            CacheValue();
        }

        /// <summary>
        ///     Initializes a new intance of the <see cref="StructuredTextValue"/> class.
        /// </summary>
        public StructuredTextValue(string[][] structuredData)
        {
            // Going through the setter fills both the escaped text and the cached array, so
            // neither can be stale.
            StructuredData = structuredData;
        }

        /// <summary>
        /// Gets or sets the structured data that this value is holding.
        /// </summary>
        public string[][] StructuredData
        {
            get { return cachedValue; }
            set
            {
                // The escaped text is built before the cache is set, so Data and StructuredData
                // always describe the same value.
                data = EscapeString(value);
                cachedValue = value;
            }
        }

        /// <summary>
        /// Caches the uescaped <see cref="StructuredData"/>.
        /// </summary>
        protected override void CacheValue()
        {
            //	Caches the unescaped Data.
            cachedValue = UnescapeString(data);
        }

        /// <summary>
        /// Indicates whether the current value is equal to another object value.
        /// </summary>
        /// <param name="obj">An object to compare with this value.</param>
        /// <returns><c>true</c> if the current value is equal to the value parameter; otherwise, <c>false</c>.</returns>
        public override bool Equals(object obj)
        {
            // Equality compares the escaped text, so two values are equal only when their composed
            // form matches character for character.
            if (obj is StructuredTextValue)
                return (obj as StructuredTextValue).Data.Equals(Data);
            else return base.Equals(obj);
        }

        /// <summary>
        /// Returns the hash code for this <see cref="StructuredTextValue"/>.
        /// </summary>
        /// <returns>
        /// A 32-bit signed integer that is the hash code for this <see cref="StructuredTextValue"/>.
        /// </returns>
        public override int GetHashCode()
        {
            // The hash uses the same escaped text as Equals, which keeps the two consistent.
            return Data.GetHashCode();
        }

        /// <summary>
        /// List with chars that can be escape
        /// </summary>
        static readonly char[] escapableChars = new char[] { '\\', ';', ',', '\n' };

        /// <summary>
        /// Unescape string (named as iCal defined)
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        static string[][] UnescapeString(string input)
        {
            // i indexes the original input while offset tracks how far the shrinking buffer has
            // shifted, so buffer position is always i + offset.
            var i = 0;
            var offset = 0;
            var specialCharacters = new[] { '\\', ';', ',' };
            var buffer = new StringBuilder(input);
            var tempStorage = new List<string>();
            var returnVal = new List<string[]>();

            //	Simple loop to unescapce the string.
            while (i < input.Length && (i = input.IndexOfAny(specialCharacters, i)) != -1)
            {
                // An unescaped comma ends one item within the current part; the text before it is
                // taken from the buffer's start.
                if (input[i] == ',')
                {
                    tempStorage.Add(buffer.ToString(0, (i + offset)));
                    // Removing the item and its comma moves the next character to buffer index 0,
                    // which offset records. For example, "a,b" leaves offset at -2 when i is 2.
                    buffer.Remove(0, (i + offset) + 1);
                    offset -= ((i + offset) + 1);
                    i++;
                }
                else if (input[i] == ';')
                {
                    // An unescaped semicolon ends both the current item and the current part.
                    tempStorage.Add(buffer.ToString(0, (i + offset)));
                    buffer.Remove(0, (i + offset) + 1);
                    offset -= ((i + offset) + 1);
                    i++;
                    returnVal.Add(tempStorage.ToArray());
                    tempStorage.Clear();
                }
                else if (i + 1 < input.Length &&
                    (input[i + 1] == 'n' || input[i + 1] == 'N'))
                {
                    // The letter after the backslash becomes a newline first, then the backslash
                    // is dropped, so "\\n" turns into one newline character.
                    buffer[(i + offset + 1)] = '\n';
                    buffer.Remove((i + offset), 1);
                    offset--;
                    // Skipping two characters passes the escaped character, so an escaped comma or
                    // semicolon is never treated as a separator.
                    i += 2;
                }
                else
                {
                    // Any other escaped character keeps its second character literally and loses
                    // only the backslash. A backslash at the very end is simply removed.
                    buffer.Remove((i + offset), 1);
                    offset--;
                    i += 2;
                }
            }

            // Whatever remains after the last separator becomes the final item. An empty input
            // gives one part holding one empty string.
            tempStorage.Add(buffer.ToString());
            returnVal.Add(tempStorage.ToArray());

            return returnVal.ToArray();
        }

        /// <summary>
        /// Escapes the string (named as iCal defined)
        /// </summary>
        /// <param name="structuredData"></param>
        /// <returns></returns>
        static string EscapeString(string[][] structuredData)
        {
            // An empty outer array composes to empty text. Parsing that text back gives one part
            // with one empty item.
            if (structuredData.Length == 0)
                return string.Empty;

            //	iCalendar defined special characters that needs to be
            //	escaped.
            var buffer = new StringBuilder();

            // sequenceOffset is where the current item starts in the buffer, plus the backslashes
            // already inserted into it.
            var sequenceOffset = 0;
            for (int i = 0; i < structuredData.Length; i++)
            {
                for (int j = 0; j < structuredData[i].Length; j++)
                {
                    //	Appends the data to the buffer.
                    buffer.Append(structuredData[i][j]);
                    //	Finds the indeces of occurences of char that needs to
                    //	be escaped.
                    var charIndex = structuredData[i][j].IndexOfAny(escapableChars);

                    //	Loops through the list of indeces of occurences.
                    while (charIndex != -1)
                    {
                        //	Escapes the char.
                        if (buffer[charIndex + sequenceOffset] == '\n')
                            buffer[charIndex + sequenceOffset] = 'n';
                        // Each backslash insert shifts the rest of the item right by one, which is
                        // why the offset grows with every escape.
                        buffer.Insert(charIndex + sequenceOffset, '\\');
                        sequenceOffset += 1;

                        //	Finds the new offset.
                        charIndex = structuredData[i][j].IndexOfAny(escapableChars, charIndex + 1);
                    }

                    // Moving past the item and the comma that follows sets the offset to where the
                    // next item begins.
                    sequenceOffset += structuredData[i][j].Length + 1;

                    buffer.Append(',');
                }

                // This drops the trailing comma. It assumes every part has at least one item,
                // otherwise it removes the previous semicolon.
                buffer.Remove((buffer.Length - 1), 1);

                buffer.Append(';');

            }

            // This drops the trailing semicolon after the last part.
            buffer.Remove((buffer.Length - 1), 1);

            // Carriage returns are removed after escaping, so "\r\n" in the input composes to just
            // "\\n".
            buffer.Replace("\r", string.Empty);

            return buffer.ToString();
        }

        /// <summary>
        /// Creates another instance of this value with the same data.
        /// </summary>
        public override object Clone()
        {
            // The clone is rebuilt from the escaped text, so its arrays are parsed again and not
            // shared with this instance.
            return new StructuredTextValue(data);
        }
    }
}
