using System;
using System.IO;

namespace RenriVel.Streams
{
    /// <summary>
    /// Passes every call through to the wrapped stream but leaves it open when this wrapper is
    /// disposed, so the owner keeps the stream after e.g. an HttpContent that took it is disposed.
    /// </summary>
    public class UndisposableStream : Stream
    {
        private readonly Stream baseStream;

        public UndisposableStream(Stream baseStream)
        {
            this.baseStream = baseStream;
        }

        public override bool CanRead => baseStream.CanRead;
        public override bool CanSeek => baseStream.CanSeek;
        public override bool CanWrite => baseStream.CanWrite;
        public override long Length => baseStream.Length;

        public override long Position
        {
            get => baseStream.Position;
            set => baseStream.Position = value;
        }

        public override void Flush() => baseStream.Flush();
        public override int Read(byte[] buffer, int offset, int count) => baseStream.Read(buffer, offset, count);
        public override long Seek(long offset, SeekOrigin origin) => baseStream.Seek(offset, origin);
        public override void SetLength(long value) => baseStream.SetLength(value);
        public override void Write(byte[] buffer, int offset, int count) => baseStream.Write(buffer, offset, count);

        protected override void Dispose(bool disposing)
        {
            // The wrapped stream stays open; only this wrapper is done.
            base.Dispose(disposing);
        }
    }
}
