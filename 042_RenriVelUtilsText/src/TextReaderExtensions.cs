/*
 * Adds span-based and length-capped reading to TextReader; the capped read fills a pooled buffer
 * in rounds and appends each round to a builder.
 */
using System.Buffers;

using System.Threading.Tasks;
using System.Threading;
using System;

namespace RenriVel.Utils.Text;


public static class TextReaderExtensions
{
	/// <summary>
	/// Reads a block into a span, as the span overload of newer frameworks does (net48 has only the array form).
	/// </summary>
	public static int ReadBlock(this TextReader reader, Span<char> buffer)
	{
		var array = new char[buffer.Length];
		var read = reader.ReadBlock(array, 0, array.Length);
		array.AsSpan(0, read).CopyTo(buffer);
		return read;
	}

	public static async Task<string> ReadAtMostAsync(this TextReader reader, int maxLength, CancellationToken cancellationToken)
	{
		if (maxLength <= 0)
			return string.Empty;

		var buffer = ArrayPool<char>.Shared.Rent(Math.Min(maxLength, 4096));

		try
		{
			var builder = new System.Text.StringBuilder(Math.Min(maxLength, buffer.Length));
			var remaining = maxLength;

			while (remaining > 0)
			{
				// Caps each round by what is left: with maxLength 10000 and a 4096-char buffer,
				// the requests are 4096, 4096, then 1808; the rented array may be larger than
				// asked for.
				var toRead = Math.Min(buffer.Length, remaining);
				var read = await reader.ReadBlockAsync(buffer, 0, toRead).ConfigureAwait(false);

				// Zero means end of input, so fewer than maxLength characters may be returned.
				if (read == 0)
					break;

				builder.Append(buffer, 0, read);
				remaining -= read;
			}

			return builder.ToString();
		}
		finally
		{
			ArrayPool<char>.Shared.Return(buffer);
		}
	}
}
