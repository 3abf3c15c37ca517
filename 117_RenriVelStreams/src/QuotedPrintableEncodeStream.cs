using System;
using System.IO;

namespace RenriVel.Streams
{
    /// <summary>
    /// Read-only stream giving the quoted-printable form (RFC 2045, section 6.7) of the bytes read
    /// from the wrapped stream. The coding itself is the writing side of QuotedPrintableStream.
    /// </summary>
    public class QuotedPrintableEncodeStream : Stream
    {
        private readonly Stream baseStream;
        private readonly byte[] input = new byte[4096];
        private readonly MemoryStream output = new MemoryStream();
        private readonly QuotedPrintableStream encoder;
        private bool endOfInput;

        public QuotedPrintableEncodeStream(Stream stream)
        {
            this.baseStream = stream;
            this.encoder = new QuotedPrintableStream(output, false);
        }

        public Stream BaseStream => baseStream;

        public override bool CanRead => true;
        public override bool CanSeek => false;
        public override bool CanWrite => false;
        public override long Length => throw new NotSupportedException();
        public override long Position { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }

        public override int Read(byte[] buffer, int offset, int count)
        {
            while (output.Position == output.Length)
            {
                if (endOfInput)
                    return 0;
                output.SetLength(0);
                int read = baseStream.Read(input, 0, input.Length);
                if (read <= 0)
                {
                    endOfInput = true;
                    // Ends the last line: a trailing CR or white space gets encoded.
                    encoder.Dispose();
                }
                else
                {
                    encoder.Write(input, 0, read);
                }
                output.Position = 0;
            }
            return output.Read(buffer, offset, count);
        }

        public override void Flush()
        {
        }

        public override long Seek(long offset, SeekOrigin origin) => throw new NotSupportedException();
        public override void SetLength(long value) => throw new NotSupportedException();
        public override void Write(byte[] buffer, int offset, int count) => throw new NotSupportedException();

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                baseStream.Dispose();
            base.Dispose(disposing);
        }
    }
}
