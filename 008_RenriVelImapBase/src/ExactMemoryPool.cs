/*
 * Hands out buffers from the shared ArrayPool whose Memory is sliced to exactly the requested
 * length, and wraps them as IMAP literals. RentLiteral keeps literals of up to 65536 bytes in one
 * pooled array and splits larger ones into 65536-byte segments held by LargeImapLiteral. Both
 * literal types expose their bytes as indexed segments, an enumerator, a decoded string, a stream
 * copy and a lazily built ScatteredMemoryStream. Disposing a literal returns its arrays to the
 * pool.
 */
using RenriVel.Streams;
using System.Buffers;
using System.Collections;
using System.Text;

namespace RenriVel.Imap.Base;

internal static class ExactMemoryPool
{
    public static IMemoryOwner<byte> Rent(int minBufferSize = -1) => new ArrayMemoryPoolBuffer(minBufferSize);

    /// <summary>
    /// Example: size 150000 gives 2 full segments of 65536 bytes and a remainder of 18928, so three
    /// buffers are rented; size 131072 has no remainder and rents exactly two.
    /// </summary>
    public static IInternalImapLiteral RentLiteral(int size)
    {
        if (size <= 65536)
            return new ArrayMemoryPoolBuffer(size);

        var segments = size / 65536;
        var lastSegment = size % 65536;
        // Capacity counts the short trailing segment only when there is a remainder.
        var memories = new List<IMemoryOwner<byte>>(segments + (lastSegment > 0 ? 1 : 0));

        for (var i = 0; i < segments; i++)
        {
            memories.Add(ExactMemoryPool.Rent(65536));
        }

        if (lastSegment > 0)
        {
            memories.Add(ExactMemoryPool.Rent(lastSegment));
        }

        return new LargeImapLiteral(memories, size);
    }

    private sealed class ArrayMemoryPoolBuffer : IImapLiteral, IInternalImapLiteral, IMemoryOwner<byte>
    {
        /// <summary>
        /// Yields exactly one item: MoveNext returns true only on the first call, which moves pos
        /// from -1 to 0, and Current throws at any other position.
        /// </summary>
        private class Enumerator : IEnumerator<ReadOnlyMemory<byte>>
        {
            private readonly IMemoryOwner<byte> value;

            private int pos = -1;

            public Enumerator(IMemoryOwner<byte> value)
            {
                this.value = value;
            }

            public ReadOnlyMemory<byte> Current
            {
                get
                {
                    if (pos != 0)
                        throw new InvalidOperationException();

                    return value.Memory;
                }
            }

            object IEnumerator.Current => Current;

            public void Dispose()
            {

            }

            public bool MoveNext() => ++pos == 0;

            public void Reset()
            {
                pos = -1;
            }
        }

        private byte[] _array;
        private ScatteredMemoryStream stream;

        public Memory<byte> Memory { get; private set; }
        public int TotalLength => Memory.Length;
        public int Count => 1;
        /// <summary>
        /// Accepts index 0 and ^1, which both name the only segment; every other index throws.
        /// </summary>
        public ReadOnlyMemory<byte> this[Index index]
        {
            get
            {
                switch (index.Value)
                {
                    case 0:
                    case 1 when index.IsFromEnd:
                        break;
                    default:
                        throw new IndexOutOfRangeException();
                }

                return Memory;
            }
        }

        public ReadOnlyMemory<byte> this[int index] => index == 0 ? Memory : throw new IndexOutOfRangeException();

        public Memory<byte> GetMemory(int index)
        {
            if (index == 0)
                return Memory;

            throw new IndexOutOfRangeException();
        }

        /// <summary>
        /// ArrayPool may return a larger array, so Memory is sliced to exactly size bytes; a zero
        /// size rents nothing and leaves _array null.
        /// </summary>
        public ArrayMemoryPoolBuffer(int size)
        {
            if (size == 0)
            {
                Memory = Memory<byte>.Empty;
                return;
            }

            _array = ArrayPool<byte>.Shared.Rent(size);
            Memory = new Memory<byte>(_array, 0, size);
        }

        /// <summary>
        /// Clearing _array before returning it means repeat calls do not hand the array back to the
        /// pool again; the cached stream is disposed on every call.
        /// </summary>
        public void Dispose()
        {
            var array = _array;
            if (array != null)
            {
                _array = null;
                Memory = Memory<byte>.Empty;
                ArrayPool<byte>.Shared.Return(array);
            }

            stream?.Dispose();
        }

        public override string ToString()
        {
            return AsString(Encoding.UTF8);
        }

        public string AsString(Encoding encoding = null)
        {
            encoding ??= Encoding.UTF8;
            return encoding.GetString(Memory.Span);
        }

        public void CopyTo(Stream stream) => stream.Write(Memory.Span);

        public IEnumerator<ReadOnlyMemory<byte>> GetEnumerator()
        {
            return new Enumerator(this);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return new Enumerator(this);
        }

        /// <summary>
        /// The ScatteredMemoryStream over the buffer is built once and cached; each call hands out
        /// CreateNewStream from that cached instance.
        /// </summary>
        public ScatteredMemoryStream GetStream()
        {
            stream ??= new ScatteredMemoryStream(Memory.Span);
            return stream.CreateNewStream();
        }
    }

    /// <summary>
    /// Segments are kept in order; TotalLength is the size passed in by RentLiteral, not recomputed
    /// from the segments.
    /// </summary>
    private sealed class LargeImapLiteral : IImapLiteral, IInternalImapLiteral
    {
        private readonly IReadOnlyList<IMemoryOwner<byte>> memories;
        private ScatteredMemoryStream stream;

        public LargeImapLiteral(IReadOnlyList<IMemoryOwner<byte>> memories, int length)
        {
            this.memories = memories;
            TotalLength = length;
        }

        public ReadOnlyMemory<byte> this[int index] => memories[index].Memory;

        public Memory<byte> GetMemory(int index) => memories[index].Memory;

        public int TotalLength { get; private set; }

        public int Count => memories.Count;

        public override string ToString() => AsString(Encoding.UTF8);

        /// <summary>
        /// Decodes in two passes with one decoder: it first counts chars per segment, flushing only
        /// on the last so a multibyte sequence split across a segment boundary is carried over
        /// rather than treated as broken, then string.Create fills exactly that many chars.
        /// </summary>
        public string AsString(Encoding encoding = null)
        {
            encoding ??= Encoding.UTF8;
            var decoder = encoding.GetDecoder();

            var length = 0;

            for (var i = 0; i < memories.Count - 1; i++)
            {
                length += decoder.GetCharCount(memories[i].Memory.Span, false);
            }

            length += decoder.GetCharCount(memories[^1].Memory.Span, true);

            return string.Create(length, (decoder, memories), (chars, state) =>
            {
                var (decoder, memories) = state;

                for (var i = 0; i < memories.Count - 1; i++)
                {
                    // GetChars returns the number of chars written, so the target span is advanced
                    // past them before the next segment.
                    chars = chars[decoder.GetChars(memories[i].Memory.Span, chars, false)..];
                }

                decoder.GetChars(memories[^1].Memory.Span, chars, true);
            });
        }

        public void CopyTo(Stream stream)
        {
            foreach (var item in memories)
            {
                stream.Write(item.Memory.Span);
            }
        }

        /// <summary>
        /// Returns every segment to the pool; the literal's memory must not be used afterwards.
        /// </summary>
        public void Dispose()
        {
            foreach (var item in memories)
            {
                item.Dispose();
            }
        }

        private class Enumerator : IEnumerator<ReadOnlyMemory<byte>>
        {
            private readonly IReadOnlyList<IMemoryOwner<byte>> memories;
            private int pos = -1;

            public Enumerator(IReadOnlyList<IMemoryOwner<byte>> memories)
            {
                this.memories = memories;
            }

            public ReadOnlyMemory<byte> Current => memories[pos].Memory;

            object IEnumerator.Current => Current;

            public void Dispose()
            {

            }

            public bool MoveNext() => ++pos < memories.Count;

            public void Reset()
            {
                pos = -1;
            }
        }

        public IEnumerator<ReadOnlyMemory<byte>> GetEnumerator()
        {
            return new Enumerator(memories);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Copies all segments once into a stream sized to TotalLength and rewinds it to position
        /// 0, so the cached copy starts at the first byte; later calls reuse it.
        /// </summary>
        public ScatteredMemoryStream GetStream()
        {
            if (stream == null)
            {
                stream = new ScatteredMemoryStream(TotalLength);
                CopyTo(stream);
                stream.Position = 0;
            }

            return stream.CreateNewStream();
        }

    }
}
