/*
 * Pulls <link>, <meta> and <body> tags out of HTML bytes streamed through a PipeReader.
 * ReadLinkOrMetaElementAsync first checks data that is already buffered, and falls back to the
 * awaiting ReaderCore loop only when no complete tag is there. Both pass each buffer to
 * TryReadLinkOrMetaElement, whose consumed and examined positions tell the pipe which bytes to
 * drop and which to wait on. The tag text is decoded with GetString, and a '<body ' sentinel marks
 * that the head has ended.
 */
using System.Buffers;
using System.IO.Pipelines;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace RenriVel.Avatar.Favicon;

static class Extensions
{
	public static string GetString(this in ReadOnlySequence<byte> buffer, Encoding encoding)
	{
		if (buffer.IsEmpty)
		{
			return string.Empty;
		}

		scoped ReadOnlySpan<byte> span = ReadOnlySpan<byte>.Empty;
		if (buffer.IsSingleSegment)
		{
			span = buffer.First.Span;
		}
		else if (buffer.Length < 128)
		{
			// This fits because the branch only runs for lengths under 128; the slice then trims
			// the unused tail, so 40 bytes of input decode only scratch[0..40].
			Span<byte> scratch = stackalloc byte[128];

			buffer.CopyTo(scratch);
			span = scratch.Slice(0, (int)buffer.Length);
		}
		else
		{
			span = new ReadOnlySpan<byte>(buffer.ToArray());
		}

		return encoding.GetString(span);
	}

	public static ValueTask<string?> ReadLinkOrMetaElementAsync(this PipeReader reader, CancellationToken cancellationToken)
	{
		// Fast path: if enough data is already buffered, the result completes synchronously.
		if (reader.TryRead(out var result))
		{
			if (result.IsCanceled)
			{
				throw new OperationCanceledException("Reader was cancelled");
			}

			if (result.Buffer.TryReadLinkOrMetaElement(out var line, out var examined, out var consumed))
			{
				reader.AdvanceTo(consumed, examined);
				return new ValueTask<string?>(line);
			}

			// End of stream with no tag left, so the rest is released and null tells the caller to
			// stop.
			if (result.IsCompleted)
			{
				reader.AdvanceTo(result.Buffer.End);
				return new ValueTask<string?>(default(string?));
			}

			// Positions are handed back before ReaderCore issues its own read, since the
			// PipeReader needs AdvanceTo between reads.
			reader.AdvanceTo(consumed, examined);
		}

		return ReaderCore(reader, cancellationToken);
	}

	internal static bool TryReadLinkOrMetaElement(in this ReadOnlySequence<byte> input, out string? line, out SequencePosition examined, out SequencePosition consumed)
	{
		line = null;

		if (input.IsEmpty)
		{
			examined = consumed = input.End;
			return false;
		}

		var sequenceReader = new SequenceReader<byte>(input);
		while (!sequenceReader.End)
		{
			if (!sequenceReader.TryAdvanceTo((byte)'<', advancePastDelimiter: false))
			{
				examined = consumed = input.End;
				return false;
			}

			// Consumption stops at the '<' so that a tag split across buffers is rescanned from
			// its start once more bytes arrive.
			consumed = sequenceReader.Position;
			// With fewer than seven bytes from the '<', the whole input is marked examined so the
			// pipe waits for new data instead of rescanning the same bytes.
			if (sequenceReader.Remaining < 7L)
			{
				examined = input.End;
				return false;
			}

			if (sequenceReader.IsNext((byte)'<', advancePast: true))
			{
				var isBodyElement = false;

				// The tag name is matched letter by letter, ignoring case; on a mismatch the scan
				// resumes from the mismatching byte.
				if (sequenceReader.IsNext((byte)'l', advancePast: false) || sequenceReader.IsNext((byte)'L', advancePast: false))
				{
					sequenceReader.Advance(1);
					if (!sequenceReader.IsNext((byte)'i', advancePast: false) && !sequenceReader.IsNext((byte)'I', advancePast: false))
					{
						continue;
					}
					sequenceReader.Advance(1);
					if (!sequenceReader.IsNext((byte)'n', advancePast: false) && !sequenceReader.IsNext((byte)'N', advancePast: false))
					{
						continue;
					}
					sequenceReader.Advance(1);
					if (!sequenceReader.IsNext((byte)'k', advancePast: false) && !sequenceReader.IsNext((byte)'K', advancePast: false))
					{
						continue;
					}
					sequenceReader.Advance(1);
				}
				else if (sequenceReader.IsNext((byte)'m', advancePast: false) || sequenceReader.IsNext((byte)'M', advancePast: false))
				{
					sequenceReader.Advance(1);
					if (!sequenceReader.IsNext((byte)'e', advancePast: false) && !sequenceReader.IsNext((byte)'E', advancePast: false))
					{
						continue;
					}
					sequenceReader.Advance(1);
					if (!sequenceReader.IsNext((byte)'t', advancePast: false) && !sequenceReader.IsNext((byte)'T', advancePast: false))
					{
						continue;
					}
					sequenceReader.Advance(1);
					if (!sequenceReader.IsNext((byte)'a', advancePast: false) && !sequenceReader.IsNext((byte)'A', advancePast: false))
					{
						continue;
					}
					sequenceReader.Advance(1);
				}
				else if (sequenceReader.IsNext((byte)'b', advancePast: false) || sequenceReader.IsNext((byte)'B', advancePast: false))
				{
					sequenceReader.Advance(1);
					if (!sequenceReader.IsNext((byte)'o', advancePast: false) && !sequenceReader.IsNext((byte)'O', advancePast: false))
					{
						continue;
					}
					sequenceReader.Advance(1);
					if (!sequenceReader.IsNext((byte)'d', advancePast: false) && !sequenceReader.IsNext((byte)'D', advancePast: false))
					{
						continue;
					}
					sequenceReader.Advance(1);
					if (!sequenceReader.IsNext((byte)'y', advancePast: false) && !sequenceReader.IsNext((byte)'Y', advancePast: false))
					{
						continue;
					}
					sequenceReader.Advance(1);
					isBodyElement = true;
				}
				else
				{
					sequenceReader.Advance(1);
					continue;
				}
				// After '<' and four letters the reader is five bytes past the '<', so this steps
				// back to it and the captured slice begins with '<'.
				sequenceReader.Rewind(5);

				var mark = sequenceReader.Position;
				if (!sequenceReader.TryAdvanceTo((byte)'>', advancePastDelimiter: true))
				{
					if (isBodyElement)
					{
						// body detected, neither link nor meta are supposed to come after it
						line = "<body ";
						examined = consumed = input.End;
						return true;
					}

					// An unclosed tag is given up on when more than 256 bytes remain, and the
					// whole buffer is consumed; otherwise consumption stays at the '<' and the tag
					// is retried with more data.
					if (sequenceReader.Remaining > 256)
					{
						examined = consumed = input.End;
						return false;
					}

					examined = input.End;
					return false;
				}
				var slice = sequenceReader.Sequence.Slice(mark, sequenceReader.Position);

				// '<body>' alone is six bytes and is returned as its own text below; anything
				// longer is replaced by the '<body ' sentinel, and the rest of the input is
				// consumed.
				if (isBodyElement && slice.Length > 6) // body element has attributes
				{
					// body detected, neither link nor meta are supposed to come after it
					line = "<body ";
					examined = consumed = input.End;
					return true;
				}

				// Tags longer than 256 bytes are skipped, and the loop goes on scanning after
				// their '>'.
				if (slice.Length <= 256) // Length of link href should not exceed common URL Length
				{
					examined = consumed = sequenceReader.Position;
					line = slice.GetString(Encoding.UTF8);
					return true;
				}
			}
		}

		// The input ran out without a usable tag, so everything scanned is consumed.
		examined = consumed = sequenceReader.Position;
		return false;
	}
	
	internal static async ValueTask<string?> ReaderCore(PipeReader reader, CancellationToken cancellationToken)
	{
		// Each pass awaits more data; cancellation between reads ends in
		// OperationCanceledException, not a null result.
		while (cancellationToken.IsCancellationRequested == false)
		{
			var result = await reader.ReadAsync(cancellationToken).ConfigureAwait(false);
			if (result.IsCanceled)
			{
				throw new OperationCanceledException("Reader was cancelled");
			}

			if (result.Buffer.TryReadLinkOrMetaElement(out var line, out var examined, out var consumed))
			{
				reader.AdvanceTo(consumed, examined);
				return line;
			}

			if (result.IsCompleted)
			{
				reader.AdvanceTo(result.Buffer.End);
				return null;
			}

			reader.AdvanceTo(consumed, examined);
		}

		throw new OperationCanceledException();
	}
}
