using System;
using System.IO;

namespace RenriVel.Streams
{
    /// <summary>
    /// Read-only stream giving the bytes decoded from the base64 text (RFC 2045, section 6.8) read
    /// from the wrapped stream. Line breaks and other characters outside the base64 alphabet are
    /// ignored, as the RFC asks; decoding ends at the first pad character.
    /// </summary>
    public class Base64DecodeStream : Stream
    {
        private static readonly sbyte[] DecodeTable = CreateDecodeTable();

        private readonly Stream baseStream;
        private readonly byte[] input = new byte[4096];
        private readonly byte[] output = new byte[3 * 4096 / 4 + 3];
        private int outputPosition;
        private int outputLength;
        private int quantum;
        private int quantumCount;
        private bool finished;

        public Base64DecodeStream(Stream stream)
        {
            this.baseStream = stream;
        }

        public Stream BaseStream => baseStream;

        public override bool CanRead => true;
        public override bool CanSeek => false;
        public override bool CanWrite => false;
        public override long Length => throw new NotSupportedException();
        public override long Position { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }

        private static sbyte[] CreateDecodeTable()
        {
            sbyte[] table = new sbyte[256];
            for (int i = 0; i < table.Length; i++)
                table[i] = -1;
            const string alphabet = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789+/";
            for (int i = 0; i < alphabet.Length; i++)
                table[alphabet[i]] = (sbyte)i;
            return table;
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            while (outputPosition == outputLength)
            {
                if (finished)
                    return 0;
                FillOutput();
            }
            int n = Math.Min(count, outputLength - outputPosition);
            Buffer.BlockCopy(output, outputPosition, buffer, offset, n);
            outputPosition += n;
            return n;
        }

        private void FillOutput()
        {
            outputPosition = 0;
            outputLength = 0;

            int read = baseStream.Read(input, 0, input.Length);
            if (read <= 0)
            {
                finished = true;
                FlushQuantum();
                return;
            }

            for (int i = 0; i < read; i++)
            {
                byte c = input[i];
                if (c == (byte)'=')
                {
                    finished = true;
                    FlushQuantum();
                    return;
                }
                int value = DecodeTable[c];
                if (value < 0)
                    continue;
                quantum = (quantum << 6) | value;
                if (++quantumCount == 4)
                {
                    output[outputLength++] = (byte)(quantum >> 16);
                    output[outputLength++] = (byte)(quantum >> 8);
                    output[outputLength++] = (byte)quantum;
                    quantum = 0;
                    quantumCount = 0;
                }
            }
        }

        /// <summary>
        /// Writes out a short last group: two characters give one byte, three give two.
        /// </summary>
        private void FlushQuantum()
        {
            if (quantumCount == 2)
            {
                output[outputLength++] = (byte)(quantum >> 4);
            }
            else if (quantumCount == 3)
            {
                output[outputLength++] = (byte)(quantum >> 10);
                output[outputLength++] = (byte)(quantum >> 2);
            }
            quantum = 0;
            quantumCount = 0;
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
