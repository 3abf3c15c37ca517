/*
 * Represents an IMAP quoted string. It writes its value in quoted, escaped form when a command is
 * sent and reads a value back from server text. When the quoted text runs past the end of a line,
 * reading carries on with the next line from the reader.
 */
using System;
using System.IO;
using System.Text;
using System.Diagnostics;
using RenriVel.Utils;
using RenriVel.Resources.Protocols.Imap;
using RenriVel.Utils.Tracing;

namespace RenriVel.Imap.Base
{
	public sealed class QuotedParameter : SpecialParameter
	{
		private readonly string value;

		public QuotedParameter(string value) : base()
		{
			this.value = value;
		}

		/// <summary>
		/// Returns the raw value, with no quotes or escapes.
		/// </summary>
		public override string ToString()
		{
		    return value;
		}

		/// <summary>
		/// Wraps the value in double quotes and puts a backslash before each '"' and '\', so a"b\c
		/// becomes "a\"b\\c".
		/// </summary>
		public string ToImapString()
        {
			StringBuilder stringBuilder = new StringBuilder();
			stringBuilder.Append('"');

			for (int i = 0; i < value.Length; i++)
			{
				if (value[i] == '"' || value[i] == '\\')
					stringBuilder.Append('\\');
				stringBuilder.Append(value[i]);
			}

			stringBuilder.Append('"');
			return stringBuilder.ToString();
		}

        /// <summary>
        /// Writes the whole quoted form and returns true, so RunCommandAsync goes on to the next
        /// parameter.
        /// </summary>
        public override bool Output(TextWriter wrStream, Command command)
        {
            string output = ToImapString();
            wrStream.Write(output);
            Trace.WriteIf(ImapTrace.TraceVerbose, output);
            return true; 
        }

	    /// <summary>
	    /// A quoted string never waits for a continuation, so continuation lines from the server
	    /// are ignored.
	    /// </summary>
	    public override void Literal(TextWriter wrStream, string line)
        {
        }

        /// <summary>
        /// Parses from the start of input and then cuts the consumed text off, so input afterwards
        /// begins right after the closing quote.
        /// </summary>
        public static QuotedParameter FromStream(UnbufferedTextReader rdStream, ref string input)
        {
            int inputOffset = 0;      
            
            QuotedParameter result = FromStream(rdStream, ref input, ref inputOffset);

            if (inputOffset != 0)
                input = input.Substring(inputOffset);

            return result;
        }

        /// <summary>
        /// Returns null and leaves inputOffset unchanged when the character at inputOffset is not
        /// '"'. Otherwise a backslash takes the next character literally and the first unescaped
        /// '"' ends the value. For example, "a\"b" rest at offset 0 gives a"b, with inputOffset 6,
        /// just past the closing quote.
        /// </summary>
        public static QuotedParameter FromStream(UnbufferedTextReader rdStream, ref string input, ref int inputOffset)
        {
            if (input[inputOffset] == '"')
            {
                StringBuilder stringBuilder = new StringBuilder();
                bool escaped = false;

                inputOffset++;

                while (true)
                {
                    // When the line runs out inside the quotes, the next line is read and scanning
                    // resumes at its start; the line break itself is not kept, and an empty next
                    // line throws FormatException.
                    if (inputOffset >= input.Length)
                    {
                        input = rdStream.ReadLine();
                        inputOffset = 0;
                        
                        if (input.Length == 0)
                            throw new FormatException(Resources.Protocols.Imap.Base_base.ParseError);
                    }

                    char c2 = input[inputOffset];

                    if (escaped)
                    {
                        stringBuilder.Append(c2);
                        escaped = false;
                    }
                    else
                    {
                        if (c2 == '"')
                            break;
                        if (c2 == '\\')
                        {
                            escaped = true;
                        }
                        else
                        {
                            stringBuilder.Append(c2);
                        }
                    }

                    inputOffset++;
                }
                
                inputOffset++;

                return new QuotedParameter(stringBuilder.ToString());
            }

            return null;
        }
	}
}
