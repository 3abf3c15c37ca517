/*
 * Adapts a Java output stream to a write-only, forward-only .NET Stream. Reading, seeking and
 * setting the length or position throw NotSupportedException, while flush and close pass straight
 * through.
 */
using System;
using System.IO;

namespace RenriVel.Mobile.Droid;

class JavaFileOutputStreamWrapper(Java.IO.OutputStream baseStream) : Stream
{
    private long length;
    private long position;

    public override bool CanRead
        => false;

    public override bool CanSeek
        => false;

    public override bool CanWrite
        => true;

    public override long Length => length;

    public override long Position
    {
        get => position;
        set => throw new NotSupportedException();
    }

    public override void Flush()
        => baseStream.Flush();

    public override int Read(byte[] buffer, int offset, int count)
        => throw new NotSupportedException();

    public override long Seek(long offset, SeekOrigin origin)
        => throw new NotSupportedException();

    public override void SetLength(long value)
        => throw new NotSupportedException();

    /// <summary>
    /// Length and Position both count the bytes written through this wrapper, e.g. writes of 10 and
    /// 5 bytes give 15; bytes already in the base stream are not counted.
    /// </summary>
    public override void Write(byte[] buffer, int offset, int count)
    {
        baseStream.Write(buffer, offset, count);
        position += count;
        length += count;
    }

    public override void Close()
        => baseStream.Close();
}
