using System;
using System.IO;
using System.Linq;

namespace RenriVel.VObject.Values
{
    /// <summary>
    /// Inline binary data (VALUE=BINARY, or ENCODING=b / BASE64 in vCard 3.0 and earlier), held as
    /// bytes or as a stream that is read when the bytes are first asked for.
    /// </summary>
    public class Binary : Value
    {
        private byte[]? value;
        private readonly Stream? stream;

        public Binary(byte[] value)
        {
            if (value == null) { throw new ArgumentNullException(nameof(value)); }
            this.value = value;
        }

        public Binary(Stream stream)
        {
            if (stream == null) { throw new ArgumentNullException(nameof(stream)); }
            this.stream = stream;
        }

        public byte[] Value
        {
            get
            {
                if (value == null)
                {
                    var copy = new MemoryStream();
                    GetStream().CopyTo(copy);
                    value = copy.ToArray();
                }
                return value;
            }
        }

        /// <summary>
        /// Gets a stream over the data, from its start.
        /// </summary>
        public Stream GetStream()
        {
            if (value != null)
                return new MemoryStream(value, false);
            if (stream!.CanSeek)
                stream.Position = 0;
            return stream;
        }

        /// <summary>
        /// Gets the length of the data in bytes.
        /// </summary>
        public long Size => value?.Length ?? stream!.Length;

        public override bool Equals(object obj)
        {
            return obj is Binary rhs && rhs.Value.SequenceEqual(Value);
        }

        public override int GetHashCode()
        {
            return Value.Length;
        }
    }
}
