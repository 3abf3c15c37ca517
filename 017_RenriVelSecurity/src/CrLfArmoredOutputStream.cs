using System;
using System.IO;
using Org.BouncyCastle.Bcpg;

namespace RenriVel.Security
{
    /// <summary>
    /// An armored output stream whose lines always end in CRLF, as mail needs, whatever line end
    /// BouncyCastle takes from the platform: every LF written without a CR before it gets one.
    /// The given stream is left open, as ArmoredOutputStream leaves it.
    /// </summary>
    public class CrLfArmoredOutputStream : ArmoredOutputStream
    {
        public CrLfArmoredOutputStream(Stream outputStream) : base(new CrLfStream(outputStream)) { }

        private sealed class CrLfStream : Stream
        {
            private readonly Stream inner;
            private byte last;

            public CrLfStream(Stream inner) { this.inner = inner; }

            public override bool CanRead => false;
            public override bool CanSeek => false;
            public override bool CanWrite => true;
            public override long Length => throw new NotSupportedException();
            public override long Position { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }

            public override void Write(byte[] buffer, int offset, int count)
            {
                int start = offset;
                for (int i = offset; i < offset + count; i++)
                {
                    if (buffer[i] == (byte)'\n' && (i > offset ? buffer[i - 1] : last) != (byte)'\r')
                    {
                        inner.Write(buffer, start, i - start);
                        inner.WriteByte((byte)'\r');
                        start = i;
                    }
                }
                inner.Write(buffer, start, offset + count - start);
                if (count > 0) last = buffer[offset + count - 1];
            }

            public override void WriteByte(byte value) => Write(new[] { value }, 0, 1);
            public override void Flush() => inner.Flush();
            public override int Read(byte[] buffer, int offset, int count) => throw new NotSupportedException();
            public override long Seek(long offset, SeekOrigin origin) => throw new NotSupportedException();
            public override void SetLength(long value) => throw new NotSupportedException();
        }
    }
}
