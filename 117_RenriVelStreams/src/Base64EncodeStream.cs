using System;
using System.IO;

namespace RenriVel.Streams
{
    /// <summary>
    /// Read-only stream giving the base64 form (RFC 2045, section 6.8) of the bytes read from the
    /// wrapped stream. With Base64FormattingOptions.InsertLineBreaks the output is cut into lines of
    /// 76 characters ended by CRLF.
    /// </summary>
    public class Base64EncodeStream : Stream
    {
        private const int LineLength = 76;
        private static readonly byte[] Alphabet = System.Text.Encoding.ASCII.GetBytes("ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789+/");

        private readonly Stream baseStream;
        private readonly bool insertLineBreaks;
        private readonly byte[] input = new byte[3 * 1024];
        private readonly byte[] output = new byte[4 * 1024 + 2 * (4 * 1024 / LineLength + 2)];
        private int outputPosition;
        private int outputLength;
        private int lineColumn;
        private bool endOfInput;

        public Base64EncodeStream(Stream stream)
            : this(stream, Base64FormattingOptions.None)
        {
        }

        public Base64EncodeStream(Stream stream, Base64FormattingOptions options)
        {
            this.baseStream = stream;
            this.insertLineBreaks = (options & Base64FormattingOptions.InsertLineBreaks) != 0;
        }

        public Stream BaseStream => baseStream;

        public override bool CanRead => true;
        public override bool CanSeek => false;
        public override bool CanWrite => false;
        public override long Length => throw new NotSupportedException();
        public override long Position { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }

        public override int Read(byte[] buffer, int offset, int count)
        {
            if (outputPosition == outputLength && !FillOutput())
                return 0;
            int n = Math.Min(count, outputLength - outputPosition);
            Buffer.BlockCopy(output, outputPosition, buffer, offset, n);
            outputPosition += n;
            return n;
        }

        private bool FillOutput()
        {
            if (endOfInput)
                return false;

            // Read whole groups of three bytes; only the last group of the input may be short.
            int inputLength = 0;
            while (inputLength < input.Length)
            {
                int read = baseStream.Read(input, inputLength, input.Length - inputLength);
                if (read <= 0)
                {
                    endOfInput = true;
                    break;
                }
                inputLength += read;
            }

            outputPosition = 0;
            outputLength = 0;
            for (int i = 0; i < inputLength; i += 3)
            {
                int remaining = inputLength - i;
                int b0 = input[i];
                int b1 = remaining > 1 ? input[i + 1] : 0;
                int b2 = remaining > 2 ? input[i + 2] : 0;
                PutChar(Alphabet[b0 >> 2]);
                PutChar(Alphabet[((b0 & 0x03) << 4) | (b1 >> 4)]);
                PutChar(remaining > 1 ? Alphabet[((b1 & 0x0F) << 2) | (b2 >> 6)] : (byte)'=');
                PutChar(remaining > 2 ? Alphabet[b2 & 0x3F] : (byte)'=');
            }

            if (endOfInput && insertLineBreaks && lineColumn > 0)
            {
                output[outputLength++] = (byte)'\r';
                output[outputLength++] = (byte)'\n';
                lineColumn = 0;
            }

            return outputLength > 0;
        }

        private void PutChar(byte c)
        {
            if (insertLineBreaks && lineColumn == LineLength)
            {
                output[outputLength++] = (byte)'\r';
                output[outputLength++] = (byte)'\n';
                lineColumn = 0;
            }
            output[outputLength++] = c;
            lineColumn++;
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
