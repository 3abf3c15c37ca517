using System;
using System.Collections.Generic;
using System.IO;

namespace RenriVel.Streams
{
    /// <summary>
    /// Quoted-printable coding (RFC 2045, section 6.7). Reading gives the bytes decoded from the
    /// wrapped stream; writing encodes into it, with soft line breaks that keep each line within
    /// 76 characters. Disposing ends the last written line and closes the wrapped stream when the
    /// stream owns it.
    /// </summary>
    public class QuotedPrintableStream : Stream
    {
        private const int MaxLineLength = 76;
        private static readonly byte[] HexDigits = System.Text.Encoding.ASCII.GetBytes("0123456789ABCDEF");

        private readonly Stream baseStream;
        private readonly bool ownsStream;

        // decoding state
        private readonly byte[] input = new byte[4096];
        private int inputPosition;
        private int inputLength;
        private bool endOfInput;
        private readonly List<byte> line = new List<byte>();
        private byte[] output = new byte[4096];
        private int outputPosition;
        private int outputLength;

        // encoding state
        private int lineLength;
        private int pendingWhitespace = -1;
        private bool pendingCR;
        private readonly byte[] encodeToken = new byte[3];

        public QuotedPrintableStream(Stream stream)
            : this(stream, true)
        {
        }

        public QuotedPrintableStream(Stream stream, bool ownsStream)
        {
            this.baseStream = stream;
            this.ownsStream = ownsStream;
        }

        public Stream BaseStream => baseStream;

        public override bool CanRead => baseStream.CanRead;
        public override bool CanSeek => false;
        public override bool CanWrite => baseStream.CanWrite;
        public override long Length => throw new NotSupportedException();
        public override long Position { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }

        #region Decoding

        public override int Read(byte[] buffer, int offset, int count)
        {
            while (outputPosition == outputLength)
            {
                if (!DecodeNextLine())
                    return 0;
            }
            int n = Math.Min(count, outputLength - outputPosition);
            Buffer.BlockCopy(output, outputPosition, buffer, offset, n);
            outputPosition += n;
            return n;
        }

        /// <summary>
        /// Decodes one input line into the output buffer; false at the end of the input.
        /// </summary>
        private bool DecodeNextLine()
        {
            line.Clear();
            bool hasLineBreak = false;
            while (true)
            {
                if (inputPosition == inputLength)
                {
                    if (endOfInput)
                        break;
                    inputLength = baseStream.Read(input, 0, input.Length);
                    inputPosition = 0;
                    if (inputLength <= 0)
                    {
                        inputLength = 0;
                        endOfInput = true;
                        break;
                    }
                }
                byte b = input[inputPosition++];
                if (b == (byte)'\n')
                {
                    hasLineBreak = true;
                    break;
                }
                line.Add(b);
            }

            if (!hasLineBreak && line.Count == 0)
                return false;

            int end = line.Count;
            if (hasLineBreak && end > 0 && line[end - 1] == (byte)'\r')
                end--;
            // Trailing white space is transport padding and is removed.
            while (end > 0 && (line[end - 1] == (byte)' ' || line[end - 1] == (byte)'\t'))
                end--;

            bool softBreak = end > 0 && line[end - 1] == (byte)'=';
            if (softBreak)
                end--;

            outputPosition = 0;
            outputLength = 0;
            if (output.Length < end + 2)
                output = new byte[end + 2];

            for (int i = 0; i < end; i++)
            {
                byte b = line[i];
                if (b == (byte)'=')
                {
                    int hi = i + 1 < end ? HexValue(line[i + 1]) : -1;
                    int lo = i + 2 < end ? HexValue(line[i + 2]) : -1;
                    if (hi >= 0 && lo >= 0)
                    {
                        output[outputLength++] = (byte)((hi << 4) | lo);
                        i += 2;
                        continue;
                    }
                }
                output[outputLength++] = b;
            }

            if (hasLineBreak && !softBreak)
            {
                output[outputLength++] = (byte)'\r';
                output[outputLength++] = (byte)'\n';
            }
            return true;
        }

        private static int HexValue(byte c)
        {
            if (c >= (byte)'0' && c <= (byte)'9')
                return c - '0';
            if (c >= (byte)'A' && c <= (byte)'F')
                return c - 'A' + 10;
            if (c >= (byte)'a' && c <= (byte)'f')
                return c - 'a' + 10;
            return -1;
        }

        #endregion

        #region Encoding

        public override void Write(byte[] buffer, int offset, int count)
        {
            for (int i = offset; i < offset + count; i++)
            {
                byte b = buffer[i];
                if (pendingCR)
                {
                    pendingCR = false;
                    if (b == (byte)'\n')
                    {
                        HardLineBreak();
                        continue;
                    }
                    EncodeLoneCR();
                }

                if (b == (byte)'\r')
                {
                    pendingCR = true;
                }
                else if (b == (byte)'\n')
                {
                    HardLineBreak();
                }
                else
                {
                    WritePendingWhitespace(false);
                    if (b == (byte)' ' || b == (byte)'\t')
                        pendingWhitespace = b;
                    else if (b >= 33 && b <= 126 && b != (byte)'=')
                        WriteLiteral(b);
                    else
                        WriteEncoded(b);
                }
            }
        }

        private void EncodeLoneCR()
        {
            WritePendingWhitespace(false);
            WriteEncoded((byte)'\r');
        }

        /// <summary>
        /// White space is held back until the next byte shows whether it ends a line; at a line's
        /// end it is encoded so that it survives transport.
        /// </summary>
        private void WritePendingWhitespace(bool atLineEnd)
        {
            if (pendingWhitespace < 0)
                return;
            byte ws = (byte)pendingWhitespace;
            pendingWhitespace = -1;
            if (atLineEnd)
                WriteEncoded(ws);
            else
                WriteLiteral(ws);
        }

        private void HardLineBreak()
        {
            WritePendingWhitespace(true);
            baseStream.WriteByte((byte)'\r');
            baseStream.WriteByte((byte)'\n');
            lineLength = 0;
        }

        private void SoftLineBreakFor(int tokenLength)
        {
            // Keeps room for the "=" of the soft break within the 76 characters.
            if (lineLength + tokenLength > MaxLineLength - 1)
            {
                baseStream.WriteByte((byte)'=');
                baseStream.WriteByte((byte)'\r');
                baseStream.WriteByte((byte)'\n');
                lineLength = 0;
            }
        }

        private void WriteLiteral(byte b)
        {
            SoftLineBreakFor(1);
            baseStream.WriteByte(b);
            lineLength++;
        }

        private void WriteEncoded(byte b)
        {
            SoftLineBreakFor(3);
            encodeToken[0] = (byte)'=';
            encodeToken[1] = HexDigits[b >> 4];
            encodeToken[2] = HexDigits[b & 0x0F];
            baseStream.Write(encodeToken, 0, 3);
            lineLength += 3;
        }

        #endregion

        public override void Flush()
        {
            if (baseStream.CanWrite)
                baseStream.Flush();
        }

        public override long Seek(long offset, SeekOrigin origin) => throw new NotSupportedException();
        public override void SetLength(long value) => throw new NotSupportedException();

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Ends what was written: a trailing CR or white space is encoded.
                if (pendingCR)
                {
                    pendingCR = false;
                    EncodeLoneCR();
                }
                WritePendingWhitespace(true);
                if (baseStream.CanWrite)
                    baseStream.Flush();
                if (ownsStream)
                    baseStream.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
