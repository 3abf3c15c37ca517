/*
 * Turns a MIME part's bytes into the forms used for showing and checking signatures: one memory
 * block, one concatenated array, or an object that feeds bytes into a PgpSignature. Each method
 * first tries a direct read into a buffer of known size. When the lengths are unknown, it falls
 * back to copying into a ScatteredMemoryStream. Pooled arrays rented here are released through a
 * returned IDisposable, so the caller must keep that object until it has finished reading the
 * bytes and then dispose it. Header bytes come before encoded bytes in both the array form and the
 * signature form.
 */
using System;
using System.Buffers;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using RenriVel.Mail;
using RenriVel.Streams;
using Org.BouncyCastle.Bcpg.OpenPgp;
using RenriVel.Utils;

namespace RenriVel.UI.Mail;

internal static class DecoderUtils
{
    /// <summary>
    /// Returns the disposable that owns whatever backs encodedMessage. Disposing it before the last
    /// read of encodedMessage can hand that memory back to the shared pool.
    /// </summary>
    public static IDisposable GetEncodedMessage(this IMimePart signature, CancellationToken cancellationToken, out ReadOnlyMemory<byte> encodedMessage)
    {
        byte[] encodedMessageBuffer = null;
        encodedMessage = default;

        using (var stream = signature.ContentStream)
        {
            // A single-segment scattered stream is exposed as it is, with no copy and nothing to
            // release.
            if (stream is ScatteredMemoryStream sms)
            {
                var seq = sms.CreateSequence();
                if (seq.IsSingleSegment)
                {
                    encodedMessage = seq.First;
                    return NoopDisposable.Instance;
                }
            }

            if (stream.CanSeek)
            {
                long length = stream.Length;
                if (length > 0)
                {
                    // Rent may return a longer array, so slicing to count keeps pool padding out
                    // of the message. For example, a 1000-byte part may get a 1024-byte array, yet
                    // encodedMessage is 1000 bytes long.
                    int count = (int)length;
                    encodedMessageBuffer = ArrayPool<byte>.Shared.Rent(count);
                    var memory = encodedMessageBuffer.AsMemory(0, count);
                    var bytesRead = stream.CopyTo(memory.Span);
                    // On this path no disposable is returned, so the buffer goes back to the pool
                    // before the cancellation exception leaves.
                    if (cancellationToken.IsCancellationRequested)
                    {
                        ArrayPool<byte>.Shared.Return(encodedMessageBuffer);
                    }
                    cancellationToken.ThrowIfCancellationRequested();
                    // A short read means Length overstated the content, and the tail of the slice
                    // would otherwise hold leftover pool data.
                    if (bytesRead != count)
                    {
                        throw new InvalidOperationException();
                    }

                    encodedMessage = memory;
                    return ActionDisposable.Create(() => ArrayPool<byte>.Shared.Return(encodedMessageBuffer));
                }
            }

            // Reached for unseekable streams and for empty ones. The result is a fresh array, so
            // nothing needs releasing.
            var contentStream = new ScatteredMemoryStream();
            stream.CopyStream(contentStream, cancellationToken, null);
            cancellationToken.ThrowIfCancellationRequested();

            encodedMessage = contentStream.ToArray();
        }
        return NoopDisposable.Instance;
    }

    /// <summary>
    /// Returns header bytes followed by encoded bytes in one exact-size array that the caller owns.
    /// With a 120-byte header and an 880-byte body, the array is 1000 bytes and the body starts at
    /// offset 120.
    /// </summary>
    public static byte[] GetSignatureContentBuffer(this IMimePart content, CancellationToken cancellationToken)
    {
        using (var headerStream = content.HeaderStream)
        using (var encodedStream = content.EncodedStream)
        {
            long lengthHeader;
            long lengthEncoded;
            // The assignments inside the condition run only while the earlier checks pass, which
            // short-circuit order guarantees.
            if (headerStream.CanSeek &&
                (lengthHeader = headerStream.Length) >= 0 &&
                encodedStream.CanSeek &&
                (lengthEncoded = encodedStream.Length) >= 0)
            {
                int intLengthHeader = (int)lengthHeader;
                int intLengthEncoded = (int)lengthEncoded;
                
                byte[] buffer = new byte[intLengthHeader + intLengthEncoded];

                var bytesRead1 = headerStream.CopyTo(buffer.AsSpan(0, intLengthHeader));
                cancellationToken.ThrowIfCancellationRequested();
                if (bytesRead1 != intLengthHeader)
                {
                    throw new InvalidOperationException();
                }

                // The span runs from the header's end to the array's end, so its size already
                // equals the encoded length.
                var bytesRead2 = encodedStream.CopyTo(buffer.AsSpan(intLengthHeader));
                cancellationToken.ThrowIfCancellationRequested();
                if (bytesRead2 == intLengthEncoded)
                {
                    return buffer;
                }

                throw new InvalidOperationException();
            }

            // Unseekable streams are copied one after the other into one scattered stream, keeping
            // the header-then-body order.
            var contentStream = new ScatteredMemoryStream();
            headerStream.CopyStream(contentStream, cancellationToken, null);
            cancellationToken.ThrowIfCancellationRequested();

            encodedStream.CopyStream(contentStream, cancellationToken, null);
            cancellationToken.ThrowIfCancellationRequested();

            return contentStream.ToArray();
        }
    }

    /// <summary>
    /// Unlike GetSignatureContentBuffer, this returns an object that feeds the bytes to a
    /// signature. The caller disposes it to return any pooled arrays.
    /// </summary>
    public static IPgpSignatureContent GetPgpSignatureContent(this IMimePart content, CancellationToken cancellationToken)
    {
        using (var headerStream = content.HeaderStream)
        using (var encodedStream = content.EncodedStream)
        {
            // Pooled arrays are used only when each length is between 0 and 65536 inclusive. A
            // 70000-byte body sends both parts down the stream path.
            if (headerStream.CanSeek &&
                (long)65536 is var max &&
                (long)0 is var min &&
                headerStream.Length is var lengthHeader && lengthHeader >= min && lengthHeader <= max &&
                encodedStream.CanSeek &&
                encodedStream.Length is var lengthEncoded && lengthEncoded >= min && lengthEncoded <= max)
            {
                int intLengthHeader = (int)lengthHeader;
                int intLengthEncoded = (int)lengthEncoded;

                // The counts are kept next to the rented arrays because the arrays may be longer
                // than the data.
                var buffer1 = ArrayPool<byte>.Shared.Rent(intLengthHeader);
                var bytesRead1 = headerStream.CopyTo(buffer1.AsSpan(0, intLengthHeader));
                cancellationToken.ThrowIfCancellationRequested();
                if (bytesRead1 != intLengthHeader)
                {
                    throw new InvalidOperationException();
                }

                var buffer2 = ArrayPool<byte>.Shared.Rent(intLengthEncoded);
                var bytesRead2 = encodedStream.CopyTo(buffer2.AsSpan(0, intLengthEncoded));
                cancellationToken.ThrowIfCancellationRequested();
                if (bytesRead2 != intLengthEncoded)
                {
                    throw new InvalidOperationException();
                }

                return new ArraysContent(buffer1, intLengthHeader, buffer2, intLengthEncoded);
            }

            var contentStream = new ScatteredMemoryStream();
            headerStream.CopyStream(contentStream, cancellationToken, null);
            cancellationToken.ThrowIfCancellationRequested();

            encodedStream.CopyStream(contentStream, cancellationToken, null);
            cancellationToken.ThrowIfCancellationRequested();

            // The scattered stream is kept as it is, not flattened, and is read segment by segment
            // when the signature is updated.
            return new StreamContent(contentStream);
        }
    }

    /// <summary>
    /// Wraps an already filled scattered stream so it can be passed where an IPgpSignatureContent
    /// is expected.
    /// </summary>
    public static IPgpSignatureContent GetPgpSignatureContent(this ScatteredMemoryStream sms)
    {
        return new StreamContent(sms);
    }

    /// <summary>
    /// Holds two pooled arrays and their used lengths. The used lengths, not the array lengths,
    /// bound what is hashed.
    /// </summary>
    private sealed class ArraysContent : IPgpSignatureContent
    {
        private byte[] buffer1;
        private readonly int count1;

        private byte[] buffer2;
        private readonly int count2;

        public ArraysContent(byte[] buffer1, int count1, byte[] buffer2, int count2)
        {
            this.buffer1 = buffer1;
            this.count1 = count1;
            this.buffer2 = buffer2;
            this.count2 = count2;
        }

        /// <summary>
        /// Feeds header bytes, then encoded bytes, matching the order of the flat buffer method. It
        /// must not run after Dispose, when the arrays are null.
        /// </summary>
        public void UpdateSignature(PgpSignature signature)
        {
            signature.Update(buffer1, 0, count1);
            signature.Update(buffer2, 0, count2);
        }

        public void Dispose()
        {
            // Both arrays are set and cleared together, so one null check covers both, and a
            // second Dispose does nothing.
            if (buffer1 != null)
            {
                ArrayPool<byte>.Shared.Return(buffer1);
                buffer1 = null;
                ArrayPool<byte>.Shared.Return(buffer2);
                buffer2 = null;
            }
        }
    }

    private sealed class StreamContent : IPgpSignatureContent
    {
        private readonly ScatteredMemoryStream sms;

        public StreamContent(ScatteredMemoryStream sms)
        {
            this.sms = sms;
        }

        /// <summary>
        /// Nothing pooled is held here, so there is nothing to release.
        /// </summary>
        public void Dispose()
        {
        }
        
        public void UpdateSignature(PgpSignature signature)
        {
            // Each segment goes to the signature in stream order, using the array behind it with
            // its offset and count.
            var sequence = sms.CreateSequence();
            foreach (var memory in sequence)
            {
                if (MemoryMarshal.TryGetArray(memory, out var segment))
                {
                    signature.Update(segment.Array, segment.Offset, segment.Count);
                }
            }
        }
    }

    /// <summary>
    /// Shared do-nothing disposable for the paths that own no pooled memory.
    /// </summary>
    private sealed class NoopDisposable : IDisposable
    {
        public static IDisposable Instance { get; } = new NoopDisposable();

        public void Dispose()
        {
        }
    }

    /// <summary>
    /// Lets signature checking feed signed bytes to PgpSignature.Update without knowing whether
    /// they sit in pooled arrays or in a scattered stream.
    /// </summary>
    public interface IPgpSignatureContent : IDisposable
    {
        void UpdateSignature(PgpSignature signature);
    }
}
