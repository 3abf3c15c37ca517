using System;
using System.Text;
namespace RenriVel.iCalendar
{
    /// <summary>
    /// A data type that represents a text iCalendar values.
    /// </summary>
    public sealed class TextValue : Value
    {
        /// <summary>
        ///     A storage for <see cref="TextData"/>.
        /// </summary>
        string cachedValue;

        /// <summary>
        ///     Initializes a new intance of the <see cref="TextValue"/> class.
        /// </summary>
        public TextValue(string data, bool isEscaped)
        {
            // Escaped input is stored as given and unescaped for the cache. Plain input goes
            // through TextData so that it gets escaped.
            if (isEscaped)
            {
                this.data = data;
                CacheValue();
            }
            else this.TextData = data;
        }

        /// <summary>
        /// Gets or sets the unescaped <see cref="Data"/>.
        /// </summary>
        public string TextData
        {
            get { return cachedValue; }
            set
            {
                // A null value gives null data, since EscapeString returns null for null.
                data = EscapeString(value);
                cachedValue = value;
            }
        }

        /// <summary>
        /// Caches the uescaped <see cref="Data"/>.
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
            // Equality and hashing use the unescaped text, so spellings like "\\N" and "\\n" that
            // unescape the same compare equal.
            if (obj is TextValue)
                return (obj as TextValue).TextData.Equals(TextData);
            else return base.Equals(obj);
        }

        /// <summary>
        /// Returns the hash code for this <see cref="TextValue"/>.
        /// </summary>
        /// <returns>
        /// A 32-bit signed integer that is the hash code for this <see cref="TextValue"/>.
        /// </returns>
        public override int GetHashCode()
        {
            return TextData.GetHashCode();
        }

        /// <summary>
        /// List with chars that can be escape
        /// </summary>
        static readonly char[] escapableChars = new char[] { '\\', ';', ',', '\n' };

        /// <summary>
        /// Unescape string
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        static string UnescapeString(string input)
        {
            var i = 0;
            var offset = 0;

            var buffer = new StringBuilder(input);

            //	Simple loop to unescapce the string.
            while (i < input.Length && (i = input.IndexOf('\\', i)) != -1)
            {
                // Only "n" or "N" after a backslash means a newline. Any other escaped character
                // is kept literally once the backslash is removed.
                if (i + 1 < input.Length && (input[i + 1] == 'n' || input[i + 1] == 'N'))
                    buffer[(i + offset + 1)] = '\n';

                buffer.Remove((i + offset), 1);
                offset--;
                // Skipping two characters stops an escaped backslash from escaping the character
                // after it.
                i += 2;
            }

            //	Returns unescaped string.
            return buffer.ToString();
        }

        /// <summary>
        /// Escpae string
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        static string EscapeString(string input)
        {
            // Null passes through as null rather than throwing.
            if (input == null)
                return null;

            StringBuilder buffer = new StringBuilder(input);
            var charIndex = input.IndexOfAny(escapableChars);

            var offset = 0;

            while (charIndex != -1)
            {
                if (buffer[charIndex + offset] == '\n')
                    buffer[charIndex + offset] = 'n';
                // The backslash goes in front of the character, which was already changed in place
                // from a newline to "n".
                buffer.Insert(charIndex + offset, '\\');
                offset++;

                charIndex = input.IndexOfAny(escapableChars, charIndex + 1);
            }

            // Carriage returns are removed after escaping, so a "\r\n" line break composes to
            // "\\n".
            buffer.Replace("\r", string.Empty);

            //	Removes crlf from the text value
            for (var i = 0; i < buffer.Length; i++)
            {
                var ch = buffer[i];
                // Any control character still left, other than a tab, becomes a space so the
                // composed text stays on one line.
                if (char.IsControl(ch) && ch != '\t')
                    buffer[i] = ' ';
            }

            //	Returns escaped string.
            return buffer.ToString();
        }

        /// <summary>
        /// Creates another instance of this value with the same data.
        /// </summary>
        public override object Clone()
        {
            // Passing true stops the already escaped data from being escaped a second time.
            return new TextValue(data, true);
        }
    }
}
