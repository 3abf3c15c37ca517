using System;
using System.IO;

namespace RenriVel.Streams
{
    /// <summary>
    /// Reads through to the wrapped stream; disposing it disposes the wrapped stream and then runs
    /// the cleanup action once (e.g. to dispose a decryptor the wrapped stream uses).
    /// </summary>
    public class CleanupInputStream : Stream
    {
        private readonly Stream baseStream;
        private Action cleanup;

        public CleanupInputStream(Stream baseStream, Action cleanup)
        {
            this.baseStream = baseStream;
            this.cleanup = cleanup;
        }

        public override bool CanRead => baseStream.CanRead;
        public override bool CanSeek => baseStream.CanSeek;
        public override bool CanWrite => false;
        public override long Length => baseStream.Length;

        public override long Position
        {
            get => baseStream.Position;
            set => baseStream.Position = value;
        }

        public override void Flush() => baseStream.Flush();
        public override int Read(byte[] buffer, int offset, int count) => baseStream.Read(buffer, offset, count);
        public override long Seek(long offset, SeekOrigin origin) => baseStream.Seek(offset, origin);
        public override void SetLength(long value) => throw new NotSupportedException();
        public override void Write(byte[] buffer, int offset, int count) => throw new NotSupportedException();

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                baseStream.Dispose();
                Action action = cleanup;
                cleanup = null;
                action?.Invoke();
            }
            base.Dispose(disposing);
        }
    }
}
