// Reads a stream into a span, as the mail decoders fill their message buffers: the number of bytes copied, which is
// less than the span's length only when the stream ended first.
using System;
using System.IO;

namespace RenriVel.UI.Mail;

internal static class StreamSpanExtensions
{
	public static int CopyTo(this Stream stream, Span<byte> destination)
	{
		var buffer = new byte[Math.Max(1, Math.Min(destination.Length, 81920))];
		int total = 0;
		while (total < destination.Length)
		{
			int read = stream.Read(buffer, 0, Math.Min(buffer.Length, destination.Length - total));
			if (read <= 0)
				break;
			buffer.AsSpan(0, read).CopyTo(destination.Slice(total));
			total += read;
		}
		return total;
	}
}
