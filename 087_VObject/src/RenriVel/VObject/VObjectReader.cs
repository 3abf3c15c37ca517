using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace RenriVel.VObject
{
    /// <summary>
    /// Base of the vCard and iCalendar readers: reads content lines from a text source, unfolding
    /// continuation lines (a line break followed by a space or a tab), and loads the value types
    /// both formats share.
    /// </summary>
    public abstract class VObjectReader : IDisposable
    {
        private readonly TextReader reader;

        /// <summary>
        /// Closes the text source (callers read in a using block).
        /// </summary>
        public void Dispose() => reader.Dispose();

        protected VObjectReader(TextReader reader)
        {
            this.reader = reader ?? throw new ArgumentNullException(nameof(reader));
        }

        protected VObjectReader(Stream stream)
            : this(new StreamReader(stream, Encoding.UTF8, true))
        {
        }

        /// <summary>
        /// Gets whether all the input has been read.
        /// </summary>
        public bool EndOfStream => reader.Peek() == -1;

        protected int Peek() => reader.Peek();

        protected int Read() => reader.Read();

        /// <summary>
        /// Reads the rest of the current physical line, without unfolding; null at the end of input.
        /// </summary>
        protected string ReadLine() => reader.ReadLine();

        /// <summary>
        /// Reads the rest of the current physical line, re-decoded with the given character set
        /// when one is given (see <see cref="ReadUnfoldedLine(Encoding)"/>); null at the end of input.
        /// </summary>
        protected string ReadLine(Encoding? encoding)
        {
            string line = reader.ReadLine();
            if (line != null && encoding != null && reader is StreamReader streamReader && !Equals(streamReader.CurrentEncoding, encoding))
                return encoding.GetString(streamReader.CurrentEncoding.GetBytes(line));
            return line;
        }

        /// <summary>
        /// Reads the next content line up to and including the colon that ends its name and
        /// parameters (a colon inside a quoted parameter value does not count), unfolding as it
        /// goes. Blank lines are skipped. Returns null at the end of input; a line without a colon
        /// is returned whole.
        /// </summary>
        protected string ReadLineUpToValue()
        {
            var line = new StringBuilder();
            bool quoted = false;

            while (true)
            {
                int c = ReadUnfoldedChar();
                if (c == -1)
                    return line.Length == 0 ? null : line.ToString();
                if (c == '\n')
                {
                    if (line.Length == 0)
                        continue;
                    return line.ToString();
                }

                line.Append((char)c);
                if (c == '"')
                    quoted = !quoted;
                else if (c == ':' && !quoted)
                    return line.ToString();
            }
        }

        /// <summary>
        /// Reads the rest of the current content line (the value), unfolding continuation lines.
        /// </summary>
        protected string ReadUnfoldedLine()
        {
            var line = new StringBuilder();
            int c;
            while ((c = ReadUnfoldedChar()) != -1 && c != '\n')
                line.Append((char)c);
            return line.ToString();
        }

        /// <summary>
        /// Reads the rest of the current content line whose text is in the given character set
        /// (the CHARSET parameter). Input read from a stream was decoded with the reader's own
        /// encoding, so the text is turned back into those bytes and decoded with the given one.
        /// </summary>
        protected string ReadUnfoldedLine(Encoding encoding)
        {
            string line = ReadUnfoldedLine();
            if (reader is StreamReader streamReader && !Equals(streamReader.CurrentEncoding, encoding))
                return encoding.GetString(streamReader.CurrentEncoding.GetBytes(line));
            return line;
        }

        /// <summary>
        /// Reads an inline base64 value, which may be folded over several lines.
        /// </summary>
        protected Value[] LoadBinaryValue()
        {
            string text = ReadUnfoldedLine();
            var base64 = new string(text.Where(c => !char.IsWhiteSpace(c)).ToArray());
            return new Value[] { new Values.Binary(Convert.FromBase64String(base64)) };
        }

        protected static Value[] LoadIntegerValues(string encodedValue) => LoadIntegerValues(encodedValue.AsSpan());

        /// <summary>
        /// Loads a comma separated list of integers.
        /// </summary>
        protected static Value[] LoadIntegerValues(ReadOnlySpan<char> encodedValue)
        {
            var values = new List<Value>();
            while (true)
            {
                int comma = encodedValue.IndexOf(',');
                values.Add(new Values.Integer(StringToInteger(comma == -1 ? encodedValue : encodedValue.Slice(0, comma))));
                if (comma == -1)
                    return values.ToArray();
                encodedValue = encodedValue.Slice(comma + 1);
            }
        }

        /// <summary>
        /// Parses a decimal integer with an optional sign, using invariant rules.
        /// </summary>
        /// <exception cref="FormatException">The text is not an integer.</exception>
        public static int StringToInteger(ReadOnlySpan<char> value)
        {
            return int.Parse(value.Trim().ToString(), NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Says whether a character may stand in a property or parameter name (RFC 5545 and RFC 6350
        /// name: letters, digits and dashes).
        /// </summary>
        protected static bool IsNameCharacter(char c)
        {
            return (c >= 'A' && c <= 'Z') || (c >= 'a' && c <= 'z') || (c >= '0' && c <= '9') || c == '-';
        }

        /// <summary>
        /// Reads one character of unfolded text; a line end comes back as '\n', the end of input as -1.
        /// </summary>
        private int ReadUnfoldedChar()
        {
            while (true)
            {
                int c = reader.Read();
                if (c != '\r' && c != '\n')
                    return c;
                if (c == '\r' && reader.Peek() == '\n')
                    reader.Read();
                int next = reader.Peek();
                if (next == ' ' || next == '\t')
                {
                    reader.Read();
                    continue;
                }
                return '\n';
            }
        }
    }
}
