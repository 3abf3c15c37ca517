using RenriVel.Imap.Base;
using RenriVel.Streams;
using System;
using System.Buffers;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
namespace RenriVel.Protocols.Imap
{
    /// <summary>
    /// Represents an empty or custom-defined IMAP literal that wraps raw byte data for use in IMAP protocol processing.
    /// </summary>
    internal class DummyImapLiteral : IImapLiteral
    {
        /// <summary>
        /// Gets a static instance of an empty <see cref="DummyImapLiteral"/>.
        /// </summary>
        public static IImapLiteral Empty { get; } = new DummyImapLiteral();

        /// <summary>
        /// Initializes a new instance of the <see cref="DummyImapLiteral"/> class with empty data.
        /// </summary>
        public DummyImapLiteral()
        {
            // The parameterless constructor backs the shared Empty instance, so Memory must stay
            // zero-length here, because every caller reading Empty shares this one object.
            Memory = Memory<byte>.Empty;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DummyImapLiteral"/> class with byte array data.
        /// </summary>
        /// <param name="data">The binary data of the literal.</param>
        public DummyImapLiteral(byte[] data)
        {
            // This wraps the caller's array without copying it, so any later writes to that array
            // show through this literal.
            Memory = new Memory<byte>(data);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DummyImapLiteral"/> class with read-only memory.
        /// </summary>
        /// <param name="data">The binary data of the literal.</param>
        public DummyImapLiteral(ReadOnlyMemory<byte> data)
        {
            Memory = data;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DummyImapLiteral"/> class from an ASCII string.
        /// </summary>
        /// <param name="data">The string content of the literal.</param>
        public DummyImapLiteral(string data)
        {
            // ASCII encoding turns every non-ASCII character into '?', so this overload fits only
            // protocol text that is plain ASCII.
            Memory = Encoding.ASCII.GetBytes(data);
        }

        /// <summary>
        /// Gets the underlying read-only memory representing the literal data.
        /// </summary>
        public ReadOnlyMemory<byte> Memory { get; }

        /// <summary>
        /// Gets the total length of the literal data.
        /// </summary>
        public int TotalLength => Memory.Length;

        #region IReadOnlyList implementation

        /// <inheritdoc />
        public int Count => 1;

        /// <inheritdoc />
        public ReadOnlyMemory<byte> this[int index]
        {
            get
            {
                // The literal is always a single block, so index 0 is the only valid index,
                // matching Count of 1.
                if (index != 0)
                {
                    throw new IndexOutOfRangeException();
                }
                return Memory;
            }
        }
        #endregion

        /// <inheritdoc />
        public void Dispose() { }

        /// <inheritdoc />
        public string AsString(Encoding encoding = null)
        {
            // With no encoding given, this decodes as UTF-8, even though the string constructor
            // encodes as ASCII. For ASCII data the two agree.
            encoding ??= Encoding.UTF8;
            return encoding.GetString(Memory.Span);
        }

        /// <inheritdoc />
        public void CopyTo(Stream stream)
        {
            stream.Write(Memory.Span);
        }

        /// <inheritdoc />
        public IEnumerator<ReadOnlyMemory<byte>> GetEnumerator()
        {
            return new Enumerator(Memory);
        }

        /// <inheritdoc />
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <inheritdoc />
        public ScatteredMemoryStream GetStream()
        {
            return new ScatteredMemoryStream(Memory.Span);
        }

        /// <summary>
        /// Enumerator used to iterate over a static binary block (single-item collection).
        /// </summary>
        private class Enumerator : IEnumerator<ReadOnlyMemory<byte>>
        {
            private readonly ReadOnlyMemory<byte> value;
            /// <summary>
            /// A position of -1 means before the first element. MoveNext moves it to 0, which is
            /// the only position where Current is valid.
            /// </summary>
            private int pos = -1;

            /// <summary>
            /// Initializes a new instance of the <see cref="Enumerator"/> class.
            /// </summary>
            /// <param name="value">The memory block to enumerate.</param>
            public Enumerator(ReadOnlyMemory<byte> value)
            {
                this.value = value;
            }

            /// <inheritdoc />
            public ReadOnlyMemory<byte> Current
            {
                get
                {
                    // Reading Current before MoveNext, or after enumeration has ended, throws, as
                    // the IEnumerator contract allows.
                    if (pos != 0)
                    {
                        throw new InvalidOperationException();
                    }
                    return value;
                }
            }

            /// <inheritdoc />
            object IEnumerator.Current => Current;

            /// <inheritdoc />
            public void Dispose() { }

            /// <inheritdoc />
            public bool MoveNext()
            {
                // This returns true only on the first call: the position goes from -1 to 0. Every
                // later call pushes it past 0 and returns false.
                return ++pos == 0;
            }

            /// <inheritdoc />
            public void Reset()
            {
                pos = -1;
            }
        }
    }
}
