using System;
using System.IO;
using System.Net;
using System.Threading;

namespace RenriVel.Streams
{
    /// <summary>
    /// A read-only stream over (UTF-8 or single-byte) XML text that drops the control characters XML 1.0
    /// does not allow (all below 0x20 but tab, line feed and carriage return), so a server's stray
    /// control bytes do not stop the XML reader. Such bytes never occur inside a multi-byte UTF-8 sequence.
    /// </summary>
    public class XmlSanitizingStream : Stream
    {
        private readonly Stream inputStream;
        private readonly CancellationToken cancellationToken;

        public XmlSanitizingStream(Stream originalStream, CancellationToken cToken = new CancellationToken())
        {
            inputStream = originalStream;
            cancellationToken = cToken;
        }

        public override bool CanRead => inputStream.CanRead;
        public override bool CanSeek => false;
        public override bool CanWrite => false;
        public override long Length => throw new NotSupportedException();
        public override long Position { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }

        public override int Read(byte[] buffer, int offset, int count)
        {
            while (true)
            {
                if (cancellationToken.IsCancellationRequested) { throw new WebException("Web request was cancelled", WebExceptionStatus.RequestCanceled); }
                int size = inputStream.Read(buffer, offset, count);
                if (size <= 0) return 0;
                int kept = 0;
                for (int i = 0; i < size; i++)
                {
                    byte b = buffer[offset + i];
                    if (b >= 0x20 || b == 0x09 || b == 0x0A || b == 0x0D) buffer[offset + kept++] = b;
                }
                // A read made only of dropped bytes must not look like the end of the stream.
                if (kept > 0) return kept;
            }
        }

        public override void Flush() { }
        public override long Seek(long offset, SeekOrigin origin) => throw new NotSupportedException();
        public override void SetLength(long value) => throw new NotSupportedException();
        public override void Write(byte[] buffer, int offset, int count) => throw new NotSupportedException();

        protected override void Dispose(bool disposing)
        {
            if (disposing) inputStream.Dispose();
            base.Dispose(disposing);
        }
    }
}
