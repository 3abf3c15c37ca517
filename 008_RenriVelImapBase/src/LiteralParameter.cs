/*
 * Sends and receives IMAP literals. For sending, a LiteralParameter pairs a stream with its byte
 * count; FromStreamAsync buffers unseekable input to learn that count. OutputAsync writes the
 * "{n}" or "{n+}" header, waits for the completion signal only in the synchronizing form, and then
 * copies the payload. For receiving, ParseDataAsync reads the size from the header line and lets
 * an optional context handler take over. Otherwise it returns shared instances for empty and CRLF
 * literals, a pooled buffer for literals up to 256 KB, or a scattered memory stream for larger
 * ones.
 */
using System;
using System.Buffers;
using System.Buffers.Text;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Pipelines;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

using RenriVel.Imap.Base.Notifications;
using RenriVel.Imap.Base.Properties;
using RenriVel.Streams;

namespace RenriVel.Imap.Base;

public sealed class LiteralParameter : SpecialParameter
{
	private readonly Stream stream;
	/// <summary>
	/// Byte count written into the header; OutputAsync copies whatever the stream yields, so the
	/// two must agree.
	/// </summary>
	private readonly long streamSize;

	public LiteralParameter(Stream stream, long streamSize)
	{
		this.stream     = stream;
		this.streamSize = streamSize;
	}

	/// <summary>
	/// Seekable streams report their Length directly; unseekable ones are first copied in 64 KB
	/// chunks into a ScatteredMemoryStream, which is rewound so the copy is read from its start.
	/// </summary>
	public static async ValueTask<LiteralParameter> FromStreamAsync(Stream stream, CancellationToken cancellationToken = default)
	{
		var streamLength = stream.CanSeek ? stream.Length : -1;

		if (streamLength == -1)
		{
			var seekableStream = new ScatteredMemoryStream();
			await stream.CopyToAsync(seekableStream, 65536, cancellationToken)
						.ConfigureAwait(false);
			seekableStream.Seek(0, SeekOrigin.Begin);
			return new LiteralParameter(seekableStream, seekableStream.Length);
		}

		return new LiteralParameter(stream, streamLength);
	}

	/// <summary>
	/// Gives the synchronizing form without '+', for example "{42}".
	/// </summary>
	public override string ToString() => '{' + streamSize.ToString(CultureInfo.InvariantCulture) + '}';

	/// <summary>
	/// A non-null literalCompletion is required. CanLiteralPlus allows the '+' form at any size,
	/// but CanLiteralMinus overrides that and allows it only up to 4096 bytes, so a 5000-byte
	/// literal then waits for the completion signal.
	/// </summary>
	internal override async Task OutputAsync(PipeWriter writer, ILiteralCompletion? literalCompletion = null, CancellationToken cancellationToken = default)
	{
		if (literalCompletion == null) throw new ArgumentNullException(nameof(literalCompletion));
		
		var literalPlus = literalCompletion.CanLiteralPlus;
		if (literalCompletion.CanLiteralMinus)
			literalPlus = streamSize <= 4096;
		
		var restartTimer = literalCompletion.Timer.Running;
		
		// size first holds the digit count, and the '+' branch increments it so later indexes
		// shift. For 42 with '+': digits at 1–2, '+' at 3, '}' at 4, CRLF at 5–6, and 7 bytes
		// advanced, giving "{42+}\r\n". Without '+', 6 bytes give "{42}\r\n".
		var memory = writer.GetMemory(17);
		memory.Span[0] = (byte)'{';
		if (!Utf8Formatter.TryFormat(streamSize, memory.Span.Slice(1), out var size))
			throw new FormatException("Stream is too large");

		if (literalPlus)
			memory.Span[++size] = (byte)'+';
		
		memory.Span[size + 1] = (byte)'}';
		memory.Span[size + 2] = (byte)'\r';
		memory.Span[size + 3] = (byte)'\n';

		writer.Advance(size + 4);
		// The header must be flushed before waiting, or the peer never sees it and the wait cannot
		// end.
		await writer.FlushAsync(cancellationToken)
					.ConfigureAwait(false);

		// Only the synchronizing form waits, with the timer running, until the completion is
		// signalled and reset.
		if (!literalPlus)
		{
			literalCompletion.Timer.Start();
			await literalCompletion.AwaitAndResetAsync(cancellationToken)
								   .ConfigureAwait(false);
		}

		// The timer is stopped in both forms so a long payload copy is not timed.
		literalCompletion.Timer.Stop();

		await stream.CopyToAsync(writer, cancellationToken)
					.ConfigureAwait(false);

		// Restores the timer only if it was running on entry.
		if (restartTimer)
			literalCompletion.Timer.Start();
	}

	/// <summary>
	/// Delimiters that end the size digits in a literal header.
	/// </summary>
	private readonly static ReadOnlyMemory<byte> BRACES = new byte[] { (byte)'}', (byte)'{' };
	internal static ValueTask<IImapLiteral> ParseDataAsync(PipeReader reader, LineSequence input, CancellationToken cancellationToken)
		=> ParseDataAsync(reader, input, null, cancellationToken);
	internal static async ValueTask<IImapLiteral> ParseDataAsync(PipeReader reader, LineSequence input, NotificationContext? context, CancellationToken cancellationToken)
	{
		int size;
		{
			// Skips the opening '{', or "~{" for the '~' prefixed form, then reads the digits up
			// to the first brace. If no brace is found, the empty slice makes the number parse
			// fail.
			var sub = input.Slice(input.FirstAsciiChar == '~' ? 2 : 1);
			var seq = new SequenceReader<byte>(sub);
			if (!seq.TryReadToAny(out ReadOnlySequence<byte> slice, BRACES.Span, advancePastDelimiter: true))
				slice = ReadOnlySequence<byte>.Empty;

			// Sizes above int.MaxValue are rejected because literals are sized as int; the failing
			// line is attached to the exception as "Input".
			if (!slice.TryReadUnsignedInt(out var value) || value > int.MaxValue)
				throw new FormatException(Properties.Resources.ParseError) { Data = { ["Input"] = input.Sequence.GetUtf8String() } };

			// The header line is consumed before the payload is read.
			reader.AdvanceTo(input);
			size = (int)value;
		}

		if (context?.LiteralParameterHandler != null)
		{
			// A handler may return null to fall back to the default parsing below.
			var result = await context.LiteralParameterHandler(reader, context, size, cancellationToken)
									  .ConfigureAwait(false);
			
			if (result != null)
				return result;
		}
		
		if (size == 0) return EmptyImapLiteral.Instance;
		// A 2-byte literal is peeked at: if the buffered data starts with CRLF, those two bytes
		// are consumed and the shared instance is returned. Otherwise nothing is consumed and the
		// general path reads them. If no data is buffered yet, the peek is skipped.
		if (size == 2 && reader.TryRead(out var readResult))
		{
			if (readResult.Buffer.FirstSpan is { Length: >= 2 } sp && sp[0] == '\r' && readResult.Buffer.FirstSpan[1] == '\n')
			{
				reader.AdvanceTo(readResult.Buffer.GetPosition(2));
				return NewlineImapLiteral.Instance;
			}

			reader.AdvanceTo(readResult.Buffer.Start);
		}

		// <= 256 KB, allocate everything into one buffer
		if (size <= 262_144)
		{
			// The rented literal holds Count segments, filled from the reader one after another.
			var literal = ExactMemoryPool.RentLiteral(size);

			for (var i = 0; i < literal.Count; i++)
				await reader.ReadToMemoryAsync(literal.GetMemory(i), cancellationToken)
							.ConfigureAwait(false);

			return literal;
		}
		else
		{
			// > 256 KB, assume it might get huge, stream into scattered memory.
			var sms = new ScatteredMemoryStream(size);
			await reader.ReadToStreamAsync(sms, size, cancellationToken)
						.ConfigureAwait(false);
			return new VeryLargeStreamLiteral(sms);
		}
	}

	/// <summary>
	/// Literal backed by a ScatteredMemoryStream; TotalLength casts to int, which holds because the
	/// parsed size never exceeds int.MaxValue.
	/// </summary>
	private sealed class VeryLargeStreamLiteral : IImapLiteral, IDisposable
	{
		private readonly ScatteredMemoryStream stream;
		public int TotalLength => (int)stream.Length;
	
		public VeryLargeStreamLiteral(ScatteredMemoryStream stream)
		{
			// Rewinds the filled stream so reads start at the payload's first byte.
			stream.Position = 0;
			this.stream     = stream;
		}
	
		public IEnumerator<ReadOnlyMemory<byte>> GetEnumerator()
		{
			foreach (var memory in stream.CreateSequence())
				yield return memory;
		}

		IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
	
		public string AsString(Encoding? encoding = null)
		{
			using var sr = new StreamReader(stream.CreateNewStream(), encoding ?? Encoding.UTF8);
			return sr.ReadToEnd();
		}
	
		public void CopyTo(Stream stream) => this.stream.CopyTo(stream);
	
		public void Dispose() { }
		public ScatteredMemoryStream GetStream() => stream.CreateNewStream();
	}

	/// <summary>
	/// Zero-length literal: the indexer throws for every index, and the stateless enumerator is
	/// shared by all callers.
	/// </summary>
	private sealed class EmptyImapLiteral : IImapLiteral
	{
		public static EmptyImapLiteral Instance { get; } = new();
		public EmptyImapLiteral()
		{
			
		}

		public ReadOnlyMemory<byte> this[int index] => throw new NotSupportedException("This literal is empty");

		public int TotalLength => 0;
		public int Count => 0;

		public override string ToString() => AsString(Encoding.UTF8);
		public string AsString(Encoding? encoding = null) => string.Empty;
		public void CopyTo(Stream stream) { }
		public void Dispose() { }

		IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

		public IEnumerator<ReadOnlyMemory<byte>> GetEnumerator() => Enumerator.Instance;
		
		private class Enumerator : IEnumerator<ReadOnlyMemory<byte>>
		{
			public static readonly Enumerator Instance = new();
			public Enumerator()
			{
				
			}

			public ReadOnlyMemory<byte> Current => default;
			object IEnumerator.Current => Current;
			public void Dispose() { }
			public bool MoveNext() => false;
			public void Reset() { }
		}
		
		/// <summary>
		/// Each call returns a new empty stream.
		/// </summary>
		public ScatteredMemoryStream GetStream() => new();
	}

	/// <summary>
	/// Single-segment literal holding just CRLF; only index 0 is valid.
	/// </summary>
	private sealed class NewlineImapLiteral : IImapLiteral
	{
		public static NewlineImapLiteral Instance { get; } = new();
		public NewlineImapLiteral()
		{
			
		}
		
		private readonly static ReadOnlyMemory<byte> memory = new(new byte[] { (byte)'\r', (byte)'\n' });
		public ReadOnlyMemory<byte> this[int index]
		{
			get
			{
				if (index != 0) throw new IndexOutOfRangeException();
				return memory;
			}
		}

		public int TotalLength => 2;
		public int Count => 1;

		public override string ToString() => "\r\n";
		public string AsString(Encoding? encoding = null) => "\r\n";
		public void CopyTo(Stream stream) => stream.Write(memory.Span);
		public void Dispose() { }

		/// <summary>
		/// Per-thread cache for one enumerator. GetEnumerator takes it and clears the slot, or
		/// creates a new one if the slot is empty. Dispose resets the enumerator and puts it back
		/// if the disposing thread's slot is free.
		/// </summary>
		[ThreadStatic]
		private static Enumerator? enumerator = null;
		public IEnumerator<ReadOnlyMemory<byte>> GetEnumerator()
		{
			var en = enumerator;
			if (en == null)
				en = new Enumerator();
			else
				enumerator = null;
			
			return en;
		}

		IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
		
		private class Enumerator : IEnumerator<ReadOnlyMemory<byte>>
		{
			private int pos = -1;
			public Enumerator()
			{
				
			}

			public ReadOnlyMemory<byte> Current => memory;

			object IEnumerator.Current => Current;

			public void Dispose()
			{
				pos = -1;

				if (enumerator == null)
					enumerator = this;
			}

			/// <summary>
			/// True exactly once: pos goes from -1 to 0, and the next call moves it to 1 and
			/// returns false.
			/// </summary>
			public bool MoveNext() => ++pos == 0;
			public void Reset() => pos = -1;
		}

		/// <summary>
		/// Built lazily from the two CRLF bytes on first use; each call then returns the stream
		/// created by CreateNewStream.
		/// </summary>
		private ScatteredMemoryStream? stream;
		public ScatteredMemoryStream GetStream()
		{
			if (stream == null)
				stream = new ScatteredMemoryStream(memory.Span);

			return stream.CreateNewStream();
		}
	}
}
