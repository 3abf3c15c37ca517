using System.Buffers.Text;
using System.Text;

#pragma warning disable CA1724
/* Extends the TextWriter class with a few methods that are useful
 */
namespace RenriVel.Utils.Text;
#pragma warning restore CA1724

/// <summary>
/// Methods to extend what TextWriter does
/// </summary>
public static class TextWriterExtensions
{
	#region The Write*M* Methods: MultiWrite

	/// <summary>
	/// Writes two strings.  Second string ends with a newline.
	/// </summary>
	/// <param name="tw"></param>
	/// <param name="p0"></param>
	/// <param name="p1"></param>
	/// <returns></returns>
	public static TextWriter WriteLineM(this TextWriter tw, string p0, string p1)
	{
		// TextWriter writes a null string as nothing, so any of these arguments may be null.
		tw.Write(p0);

		tw.WriteLine(p1);
		return tw;
	}

	/// <summary>
	/// Writes three strings.  Last string ends with a newline.
	/// </summary>
	/// <param name="tw"></param>
	/// <param name="p0"></param>
	/// <param name="p1"></param>
	/// <param name="p2"></param>
	/// <returns></returns>
	public static TextWriter WriteLineM(this TextWriter tw, string p0, string p1, string p2)
	{
		tw.Write(p0);
		tw.Write(p1);

		tw.WriteLine(p2);
		return tw;
	}

	/// <summary>
	/// Writes four strings.  Last string ends with a newline.
	/// </summary>
	/// <param name="tw"></param>
	/// <param name="s0"></param>
	/// <param name="s1"></param>
	/// <param name="s2"></param>
	/// <param name="s3"></param>
	/// <returns></returns>
	public static TextWriter WriteLineM(this TextWriter tw, string s0, string s1, string s2, string s3)
	{
		tw.Write(s0);
		tw.Write(s1);
		tw.Write(s2);

		tw.WriteLine(s3);
		return tw;
	}

	/// <summary>
	/// Writes five strings. Last string ends with a newline.
	/// </summary>
	/// <param name="tw"></param>
	/// <param name="s0"></param>
	/// <param name="s1"></param>
	/// <param name="s2"></param>
	/// <param name="s3"></param>
	/// <param name="s4"></param>
	/// <returns></returns>
	public static TextWriter WriteLineM(this TextWriter tw, string s0, string s1, string s2, string s3, string s4)
	{
		tw.Write(s0);
		tw.Write(s1);
		tw.Write(s2);
		tw.Write(s3);

		tw.WriteLine(s4);
		return tw;
	}

	/// <summary>
	/// Writes two strings.
	/// </summary>
	/// <param name="tw"></param>
	/// <param name="p0"></param>
	/// <param name="p1"></param>
	/// <returns></returns>
	public static TextWriter WriteM(this TextWriter tw, string p0, string p1)
	{
		tw.Write(p0);

		tw.Write(p1);
		return tw;
	}

	/// <summary>
	/// Writes three strings.
	/// </summary>
	/// <param name="tw"></param>
	/// <param name="p0"></param>
	/// <param name="p1"></param>
	/// <param name="p2"></param>
	/// <returns></returns>
	public static TextWriter WriteM(this TextWriter tw, string p0, string p1, string p2)
	{
		tw.Write(p0);
		tw.Write(p1);

		tw.Write(p2);
		return tw;
	}

	/// <summary>
	/// Writes four strings.
	/// </summary>
	/// <param name="tw"></param>
	/// <param name="s0"></param>
	/// <param name="s1"></param>
	/// <param name="s2"></param>
	/// <param name="s3"></param>
	/// <returns></returns>
	public static TextWriter WriteM(this TextWriter tw, string s0, string s1, string s2, string s3)
	{
		tw.Write(s0);
		tw.Write(s1);
		tw.Write(s2);

		tw.Write(s3);
		return tw;
	}

	/// <summary>
	/// Writes five strings.
	/// </summary>
	/// <param name="tw"></param>
	/// <param name="s0"></param>
	/// <param name="s1"></param>
	/// <param name="s2"></param>
	/// <param name="s3"></param>
	/// <param name="s4"></param>
	/// <returns></returns>
	public static TextWriter WriteM(this TextWriter tw, string s0, string s1, string s2, string s3, string s4)
	{
		tw.Write(s0);
		tw.Write(s1);
		tw.Write(s2);
		tw.Write(s3);

		tw.Write(s4);
		return tw;
	}

	#endregion The Write*M* methods

	#region WriteI

	/// <summary>
	/// A write function that is similar to WriteF but uses an interpolated string argument
	/// and abstracts out the format specifiers. 
	/// </summary>
	/// <param name="tw"></param>
	/// <param name="s">Interpolated string to be formatted before returning to the TextWriter</param>
	/// <returns>The TextWriter object passed in as an argument so you may chain another method call</returns>
	/// <remarks>
	/// This method works just like the other F methods using the object[] overload.
	/// It takes the format string and the arguments of the interpolated string and writes them
	/// through the same formatting, which can be useful when debugging.
	/// </remarks>
	public static TextWriter WriteI(this TextWriter tw, FormattableString s)
	{
		// Interpolation holes arrive as numbered items such as "{0,5:X}", so alignment and format
		// codes go through WriteFormat and use tw.FormatProvider for culture.
		tw.WriteFormat(s.Format, new ParamsArray(s.GetArguments()));
		return tw;
	}

	#endregion WriteI

	#region WriteF

	/// <summary>
	/// Write out a single item
	/// </summary>
	/// <param name="tw"></param>
	/// <param name="format"></param>
	/// <param name="arg0"></param>
	/// <returns></returns>
	public static TextWriter WriteF(this TextWriter tw, string format, object arg0)
	{
		tw.WriteFormat(format, new ParamsArray(arg0));
		return tw;
	}

	/// <summary>
	/// Write out two items
	/// </summary>
	/// <param name="tw"></param>
	/// <param name="format"></param>
	/// <param name="arg0"></param>
	/// <param name="arg1"></param>
	/// <returns></returns>
	public static TextWriter WriteF(this TextWriter tw, string format, object arg0, object arg1)
	{
		tw.WriteFormat(format, new ParamsArray(arg0, arg1));
		return tw;
	}

	/// <summary>
	/// Write out three items
	/// </summary>
	/// <param name="tw"></param>
	/// <param name="format"></param>
	/// <param name="arg0"></param>
	/// <param name="arg1"></param>
	/// <param name="arg2"></param>
	/// <returns></returns>
	public static TextWriter WriteF(this TextWriter tw, string format, object arg0, object arg1, object arg2)
	{
		tw.WriteFormat(format, new ParamsArray(arg0, arg1, arg2));
		return tw;
	}

	/// <summary>
	/// Write an arbitrary array of objects
	/// </summary>
	/// <param name="tw"></param>
	/// <param name="format"></param>
	/// <param name="arg"></param>
	/// <returns></returns>
	public static TextWriter WriteF(this TextWriter tw, string format,
		params object[] arg)
	{
		tw.WriteFormat(format, new ParamsArray(arg));
		return tw;
	}

	#endregion WriteF

	#region WriteLineI

	/// <summary>
	/// A write function that is similar to WriteLineF but uses an interpolated string argument
	/// and abstracts out the format specifiers. 
	/// </summary>
	/// <param name="tw"></param>
	/// <param name="s">Interpolated string to be formatted before returning to the TextWriter</param>
	/// <returns>The TextWriter object passed in as an argument so you may chain another method call</returns>
	/// <remarks>
	/// This method works just like the other F methods using the object[] overload.
	/// It takes the format string and the arguments of the interpolated string and writes them
	/// through the same formatting, which can be useful when debugging.
	/// </remarks>
	public static TextWriter WriteLineI(this TextWriter tw, FormattableString s)
	{
		tw.WriteFormat(s.Format, new ParamsArray(s.GetArguments()));
		tw.WriteLine();
		return tw;
	}

	#endregion WriteLineI

	#region WriteLineF

	/// <summary>
	/// Writes a single item to a line
	/// </summary>
	/// <param name="tw"></param>
	/// <param name="format"></param>
	/// <param name="arg0"></param>
	/// <returns></returns>
	public static TextWriter WriteLineF(this TextWriter tw, string format, object arg0)
	{
		tw.WriteFormat(format, new ParamsArray(arg0));
		tw.WriteLine();
		return tw;
	}

	/// <summary>
	/// Writes two items to a line
	/// </summary>
	/// <param name="tw"></param>
	/// <param name="format"></param>
	/// <param name="arg0"></param>
	/// <param name="arg1"></param>
	/// <returns></returns>
	public static TextWriter WriteLineF(this TextWriter tw, string format, object arg0, object arg1)
	{
		tw.WriteFormat(format, new ParamsArray(arg0, arg1));
		tw.WriteLine();
		return tw;
	}

	/// <summary>
	/// Writes three items to a line
	/// </summary>
	/// <param name="tw"></param>
	/// <param name="format"></param>
	/// <param name="arg0"></param>
	/// <param name="arg1"></param>
	/// <param name="arg2"></param>
	/// <returns></returns>
	public static TextWriter WriteLineF(this TextWriter tw, string format, object arg0, object arg1, object arg2)
	{
		tw.WriteFormat(format, new ParamsArray(arg0, arg1, arg2));
		tw.WriteLine();
		return tw;
	}

	/// <summary>
	/// Writes an arbitrary array of objects to a line
	/// </summary>
	/// <param name="tw"></param>
	/// <param name="format"></param>
	/// <param name="arg"></param>
	/// <returns></returns>
	public static TextWriter WriteLineF(this TextWriter tw, string format, params object[] arg)
	{
		tw.WriteFormat(format, new ParamsArray(arg));
		tw.WriteLine();
		return tw;
	}

	#endregion WriteLineF

	#region Write from a Reader

	/// <summary>
	/// Write all of the content of the reader
	/// </summary>
	/// <param name="tw"></param>
	/// <param name="reader"></param>
	/// <returns>The TextWriter object, </returns>
	public static TextWriter WriteReaderContent(this TextWriter tw, StreamReader reader)
	{
		Span<char> buffer = stackalloc char[1024 + 1];

		while (true)
		{
			// ReadBlock returns fewer characters than the buffer holds only at the end of the
			// reader, and 0 once nothing is left.
			var bytesRead = reader.ReadBlock(buffer);

			// Nothing left to read
			if (bytesRead <= 0)
				break;

			tw.Write(buffer[..bytesRead]);
		}

		return tw;
	}

	/// <summary>
	/// Writes the content of the reader to the underlying text writer
	/// </summary>
	/// <param name="tw"></param>
	/// <param name="reader"></param>
	/// <returns></returns>
	public static TextWriter WriteReaderContent(this TextWriter tw, TextReader reader)
	{
		Span<char> buffer = stackalloc char[512];

		while (true)
		{
			var bytesRead = reader.ReadBlock(buffer);

			// Nothing left to read
			if (bytesRead <= 0)
				break;

			tw.Write(buffer[..bytesRead]);
		}

		return tw;
	}

	/// <summary>
	/// Same as <see cref="WriteReaderContent(TextWriter, StreamReader)" /> except it will stop when cancellation is requested.
	/// </summary>
	/// <param name="tw"></param>
	/// <param name="reader"></param>
	/// <param name="cancellationToken"></param>
	/// <returns></returns>
	/// <exception cref="OperationCanceledException"></exception>
	public static TextWriter WriteReaderContent(this TextWriter tw, StreamReader reader, CancellationToken cancellationToken)
	{
		Span<char> buffer = stackalloc char[1024 + 1];

		while (true)
		{
			// Breaking here, rather than throwing, sends every exit through the check after the
			// loop. So the method also throws if cancellation arrives after the last block was
			// read and everything was already copied.
			if (cancellationToken.IsCancellationRequested)
				break;

			// Cancellation is only checked between blocks. A ReadBlock already running is not
			// interrupted, and blocks written before cancellation stay in tw.
			var bytesRead = reader.ReadBlock(buffer);

			// Nothing left to read
			if (bytesRead <= 0)
				break;

			tw.Write(buffer[..bytesRead]);
		}

		// Call ThrowIfCancellationRequested because other cancellation tokens operate that way.
		cancellationToken.ThrowIfCancellationRequested();

		return tw;
	}

	/// <summary>
	/// Same as <see cref="WriteReaderContent(TextWriter, TextReader)" /> except it will stop when cancellation is requested.
	/// </summary>
	/// <param name="tw"></param>
	/// <param name="reader"></param>
	/// <param name="cancellationToken"></param>
	/// <returns></returns>
	/// <exception cref="OperationCanceledException"></exception>
	public static TextWriter WriteReaderContent(this TextWriter tw, TextReader reader, CancellationToken cancellationToken)
	{
		Span<char> buffer = stackalloc char[512];

		while (true)
		{
			// Same rule as the StreamReader overload: break here and let the check after the loop
			// throw.
			if (cancellationToken.IsCancellationRequested)
				break;

			var bytesRead = reader.ReadBlock(buffer);

			// Nothing left to read
			if (bytesRead <= 0)
				break;

			tw.Write(buffer[..bytesRead]);
		}

		// Call ThrowIfCancellationRequested because other cancellation tokens operate that way.
		cancellationToken.ThrowIfCancellationRequested();

		return tw;
	}

	#endregion Write from a Reader

	#region WriteAsBase64String

	/// <summary>
	/// Encode data as a base 64 string and then write it out.
	/// </summary>
	/// <param name="tw"></param>
	/// <param name="data"></param>
	/// <returns></returns>
	public static TextWriter WriteAsBase64String(this TextWriter tw, byte[] data)
	{
		// The array is read through a MemoryStream so both overloads share one encoding path.
		return tw.WriteAsBase64String(new MemoryStream(data));
	}

	/// <summary>
	/// Encode the data stream into a base 64 string and then write it out.
	/// </summary>
	/// <param name="tw"></param>
	/// <param name="data"></param>
	/// <returns></returns>
	public static TextWriter WriteAsBase64String(this TextWriter tw, Stream data)
	{
		Span<byte> buffer = stackalloc byte[1024];
		Span<char> chars = stackalloc char[1024];

		int cnt = 0;

		while (true)
		{
			// The read never goes past byte 768 because Base64 turns 768 bytes into exactly 1024
			// characters, the full size of buffer, so the in-place encoding in EncodeBase64Chunk
			// always fits. After each chunk cnt is at most 2, so this slice is never empty.
			var rd = data.Read(buffer.Slice(cnt, 768 - cnt));

			// Finished
			if (rd <= 0)
				break;

			cnt += rd;

			// Write out what we have in blocks of 3
			if (cnt >= 3)
				cnt = EncodeBase64Chunk(tw, buffer, chars, cnt);
		}

		// Write out what remains, up to 2 bytes
		if (cnt > 0)
		{
			// Only 1 or 2 bytes remain here. The encoder pads them with '=' to one 4-character
			// group, so padding appears only at the very end of the output.
			Base64.EncodeToUtf8InPlace(buffer, cnt, out var l);
			// Base64 output is plain ASCII, so each byte converts to exactly one character.
			cnt = Encoding.ASCII.GetChars(buffer[..l], chars);
			tw.Write(chars[..cnt]);
		}

		// The writer is flushed even when the stream was empty.
		tw.Flush();

		return tw;
	}

	#endregion WriteAsBase64String

	#region Convenience overloads

	/// <summary>
	/// Write the entire string as one piece
	/// </summary>
	/// <param name="tw"></param>
	/// <param name="text"></param>
	/// <param name="cancellationToken"></param>
	/// <returns></returns>
	public static Task WriteAsync(this TextWriter tw, string text, CancellationToken cancellationToken)
	{
		// Wrapping the string as memory lets the token reach the writer's ReadOnlyMemory overload.
		return tw.WriteAsync(text.AsMemory(), cancellationToken);
	}

	/// <summary>
	/// Write the entire string as one line
	/// </summary>
	/// <param name="tw"></param>
	/// <param name="text"></param>
	/// <param name="cancellationToken"></param>
	/// <returns></returns>
	public static Task WriteLineAsync(this TextWriter tw, string text, CancellationToken cancellationToken)
	{
		return tw.WriteLineAsync(text.AsMemory(), cancellationToken);
	}

	#endregion Convenience overloads

	private const int IndexLimit = 1000000; // check & increment value to detect overflow
	private const int WidthLimit = 1000000;

	/// <summary>
	/// Given the two arguments, do the formatting
	/// </summary>
	/// <param name="tw"></param>
	/// <param name="format"></param>
	/// <param name="args"></param>
	/// <returns></returns>
	internal static void WriteFormat(this TextWriter tw, string format, in ParamsArray args)
	{
		if (format == null) throw new ArgumentNullException(nameof(format));

		var pos = 0;
		var len = format.Length;
		var ch = '\x0';

		// The custom formatter is looked up once per call. When it returns null for an item, the
		// IFormattable and ToString fallbacks below still apply.
		var fmt = (ICustomFormatter?)tw.FormatProvider?.GetFormat(typeof(ICustomFormatter));

		while (true)
		{
			while (pos < len)
			{
				ch = format[pos];

				if (ch == '}') // "}" or "}}"
				{
					// A lone '}' outside a format item is an error. For "}}", pos advances once
					// here and once after the write, so two input characters produce one '}'.
					if (pos + 1 < len && format[pos + 1] == '}') // "}}" is treated as escape sequence for "}"
						++pos;
					else
						throw new FormatException();
				}
				else if (ch == '{')
				{
					// Likewise "{{" writes one '{'. A single '{' breaks out to parse a format
					// item, with pos still on the brace.
					if (pos + 1 < len && format[pos + 1] == '{') // "{{" is treated as escape sequence for "{"
						++pos;
					else
						break;
				}

				tw.Write(ch);
				++pos;
			}

			// Reaching the end of the format outside an item is the only normal way out of this
			// method.
			if (pos == len)
				return;

			// Step past the opening brace.
			++pos;
			// The first character after '{' must be a digit, so leading spaces or names inside the
			// braces are rejected.
			if (pos == len || (ch = format[pos]) is not (>= '0' and <= '9'))
				throw new FormatException();

			var index = 0;
			// Digits are added only while index is below IndexLimit, which keeps the int from
			// overflowing. A longer digit run either fails the range check below or leaves a digit
			// in ch, which no later branch accepts, so it ends in FormatException.
			do
			{
				// Format item syntax : { index[,alignment][ :formatString] }.
				index = index * 10 + ch - '0';

				++pos;
				if (pos == len)
					throw new FormatException();

				ch = format[pos];
			} while (ch is >= '0' and <= '9' && index < IndexLimit);

			if (index >= args.Length)
				throw new FormatException("Index out of range");

			while (pos < len && (ch = format[pos]) == ' ')
				++pos;

			var leftJustify = false;
			var width = 0;

			if (ch == ',')
			{
				++pos;
				while (pos < len && format[pos] == ' ')
					++pos;

				if (pos == len)
					throw new FormatException();

				ch = format[pos];

				if (ch == '-')
				{
					leftJustify = true;
					++pos;

					if (pos == len)
						throw new FormatException();

					ch = format[pos];
				}

				if (ch is < '0' or > '9')
					throw new FormatException();

				// Same rule for width: a digit run that reaches WidthLimit stops on a digit, and
				// the ':' or '}' check below rejects it.
				do
				{
					// Format item syntax : { index[,alignment][ :formatString] }.
					width = width * 10 + ch - '0';

					++pos;
					if (pos == len)
						throw new FormatException();

					ch = format[pos];
					if (ch is < '0' or > '9')
						break;
				} while (width < WidthLimit);
			}

			while (pos < len && (ch = format[pos]) == ' ')
				++pos;

			var arg = args[index];
			var itemFormatSpan = default(ReadOnlySpan<char>);

			string? text;

			string? itemFormat = null;

			if (ch == ':')
			{
				++pos;
				var startPos = pos;

				while (true)
				{
					if (pos == len)
						throw new FormatException();

					ch = format[pos];

					// The item format runs to the first '}' with no escapes, so it can never
					// contain a brace, and any '{' is an error.
					if (ch == '}')
						break;
					if (ch == '{')
						throw new FormatException();

					++pos;
				}

				// "{0:}" leaves the span empty, which is passed on as a null format.
				if (pos > startPos)
					itemFormatSpan = format.AsSpan(startPos, pos - startPos);
			}
			else if (ch != '}')
				throw new FormatException();

			++pos;

			text = null;
			itemFormat = null;

			if (fmt != null)
			{
				if (itemFormatSpan.Length != 0)
					itemFormat = itemFormatSpan.ToString();

				text = fmt.Format(itemFormat, arg, tw.FormatProvider);
			}

			if (text == null)
			{
				if (arg is IFormattable formattable)
				{
					if (itemFormatSpan.Length != 0)
						itemFormat ??= itemFormatSpan.ToString();

					text = formattable.ToString(itemFormat, tw.FormatProvider);
				}
				else if (arg != null)
					text = arg.ToString();

				// A null argument, or a ToString that returns null, formats as an empty string but
				// is still padded to width.
				text ??= string.Empty;
			}

			// Text longer than width is never cut; pad is then negative and no spaces are written.
			// Example: "{0,5}" with "ab" writes three spaces then "ab", and "{0,-5}" writes "ab"
			// then three spaces.
			var pad = width - text.Length;
			if (!leftJustify && pad > 0)
			{
				for (var i = 0; i < pad; i++)
					tw.Write(' ');
			}

			tw.Write(text);

			if (!leftJustify || pad <= 0)
				continue;

			for (var i = 0; i < pad; i++)
				tw.Write(' ');
		}
	}

	/// <summary>
	/// Write out the complete 3-byte groups in the buffer and move the remaining bytes
	/// to the start of the buffer for the next round.
	/// </summary>
	/// <param name="tw"></param>
	/// <param name="buffer"></param>
	/// <param name="chars"></param>
	/// <param name="cnt"></param>
	/// <returns>The number of bytes left in the buffer</returns>
	internal static int EncodeBase64Chunk(TextWriter tw, Span<byte> buffer, Span<char> chars, int cnt)
	{
		// In-place encoding writes 4 output bytes for every 3 input bytes starting at index 0, so
		// it overwrites the trailing partial group. Those bytes are saved first and moved to the
		// front afterwards. Example: cnt 767 gives over 2; 765 bytes become 1020 characters, and
		// the 2 saved bytes become the new cnt.
		var over = cnt % 3;
		Span<byte> braid = stackalloc byte[over];

		if (over > 0)
			buffer[(cnt - over)..cnt].CopyTo(braid);

		Base64.EncodeToUtf8InPlace(buffer, cnt - over, out var l);
		var k = Encoding.ASCII.GetChars(buffer[..l], chars);
		tw.Write(chars[..k]);

		if (over > 0)
			braid.CopyTo(buffer);

		return over;
	}
}
