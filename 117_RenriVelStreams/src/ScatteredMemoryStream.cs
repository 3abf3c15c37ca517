using System.Buffers;
using System.Collections;

namespace RenriVel.Streams
{
    /// <summary>
    /// A growable in-memory stream whose content can be shared: CreateNewStream hands out
    /// independent streams over the same bytes, and CreateSequence exposes the content without
    /// copying.
    /// </summary>
    public class ScatteredMemoryStream : MemoryStream, ISharedInputStream, IEnumerable<ReadOnlyMemory<byte>>
    {
        public ScatteredMemoryStream()
        {
        }

        public ScatteredMemoryStream(int capacity)
            : base(capacity)
        {
        }

        public ScatteredMemoryStream(byte[] buffer)
            : base(buffer, 0, buffer.Length, true, true)
        {
        }

        public ScatteredMemoryStream(byte[] buffer, bool writable)
            : base(buffer, 0, buffer.Length, writable, true)
        {
        }

        public ScatteredMemoryStream(ReadOnlySpan<byte> data)
            : base(data.Length)
        {
            Write(data.ToArray(), 0, data.Length);
            Position = 0;
        }

        public ScatteredMemoryStream(byte[] buffer, int index, int count, bool writable, bool publiclyVisible)
            : base(buffer, index, count, writable, publiclyVisible)
        {
        }

        /// <summary>
        /// The content from the start of the underlying buffer up to Length.
        /// </summary>
        private ArraySegment<byte> Content
        {
            get
            {
                if (!TryGetBuffer(out ArraySegment<byte> segment))
                {
                    byte[] copy = ToArray();
                    segment = new ArraySegment<byte>(copy, 0, copy.Length);
                }
                return segment;
            }
        }

        /// <summary>
        /// A new read-only stream over the same content, positioned at its start.
        /// </summary>
        public ScatteredMemoryStream CreateNewStream()
        {
            ArraySegment<byte> content = Content;
            return new ScatteredMemoryStream(content.Array!, content.Offset, content.Count, false, true);
        }

        /// <summary>
        /// A new read-only stream over count bytes of the content starting at index.
        /// </summary>
        public ScatteredMemoryStream CreateNewStream(int index, int count)
        {
            ArraySegment<byte> content = Content;
            return new ScatteredMemoryStream(content.Array!, content.Offset + index, count, false, true);
        }

        Stream ISharedInputStream.CreateNewStream() => CreateNewStream();

        /// <summary>
        /// The whole content as a sequence of memory segments, without copying.
        /// </summary>
        public ReadOnlySequence<byte> CreateSequence()
        {
            ArraySegment<byte> content = Content;
            return new ReadOnlySequence<byte>(content.Array!, content.Offset, content.Count);
        }

        public IEnumerator<ReadOnlyMemory<byte>> GetEnumerator()
        {
            foreach (ReadOnlyMemory<byte> memory in CreateSequence())
            {
                yield return memory;
            }
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
