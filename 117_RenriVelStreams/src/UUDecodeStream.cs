/*
 * Decodes uuencoded text read from the wrapped stream into bytes, one line at a time. Read refills
 * a small output buffer by calling ReadLine, which pulls the wrapped stream in 4096-byte chunks,
 * and then DecodeLine, which turns that line into at most the byte count its first character
 * gives. Lines are ignored until one starting with "begin " appears. After that, empty lines are
 * skipped, and a line starting with "end" or a zero count stops decoding for good. Disposing
 * closes the wrapped stream too.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace RenriVel.Streams
{
    /// <summary>
    /// Read-only stream giving the bytes decoded from uuencoded text (Content-Transfer-Encoding
    /// x-uuencode) read from the wrapped stream. Lines before the "begin" line are skipped; each
    /// following line starts with its byte count, and a zero count or the "end" line ends the data.
    /// </summary>
    public class UUDecodeStream : Stream
    {
        private readonly Stream baseStream;
        private readonly byte[] input = new byte[4096];
        private int inputPosition;
        private int inputLength;
        private bool endOfInput;
        private readonly List<byte> line = new List<byte>();
        private byte[] output = new byte[64];
        private int outputPosition;
        private int outputLength;
        private bool begun;
        private bool finished;

        public UUDecodeStream(Stream stream)
        {
            this.baseStream = stream;
        }

        public Stream BaseStream => baseStream;

        public override bool CanRead => true;
        public override bool CanSeek => false;
        public override bool CanWrite => false;
        public override long Length => throw new NotSupportedException();
        public override long Position { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }

        public override int Read(byte[] buffer, int offset, int count)
        {
            // This loops because the lines before "begin", the "begin" line itself and empty lines
            // yield no bytes, and returning 0 for them would signal the end of the stream.
            while (outputPosition == outputLength)
            {
                if (finished || !ReadLine())
                    return 0;
                DecodeLine();
            }
            // A decoded line longer than count is handed out over several calls, with
            // outputPosition keeping the place.
            int n = Math.Min(count, outputLength - outputPosition);
            Buffer.BlockCopy(output, outputPosition, buffer, offset, n);
            outputPosition += n;
            return n;
        }

        /// <summary>
        /// Reads one line without its CR/LF into <see cref="line"/>; false at the end of the input.
        /// </summary>
        private bool ReadLine()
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
                    // A read of zero or less sets endOfInput, so later calls return at once
                    // without reading the wrapped stream again.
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
            // Only one trailing CR is removed, so CRLF lines decode the same as LF lines.
            if (line.Count > 0 && line[line.Count - 1] == (byte)'\r')
                line.RemoveAt(line.Count - 1);
            // An empty line that ends in a line break still counts as a line, so only an empty,
            // unterminated tail at the end of the input returns false.
            return hasLineBreak || line.Count > 0;
        }

        private bool LineStartsWith(string text)
        {
            if (line.Count < text.Length)
                return false;
            for (int i = 0; i < text.Length; i++)
                if (line[i] != (byte)text[i])
                    return false;
            return true;
        }

        private void DecodeLine()
        {
            outputPosition = 0;
            outputLength = 0;

            if (!begun)
            {
                // The "begin" line itself produces no output; the mode and name it carries are not
                // parsed.
                begun = LineStartsWith("begin ");
                return;
            }

            if (line.Count == 0)
                return;
            if (LineStartsWith("end"))
            {
                finished = true;
                return;
            }

            // For example, 'M' (0x4D) minus 0x20 gives 45 bytes. A backquote (0x60) gives 0x40,
            // which the mask turns into 0, so it ends the data the same way a space does.
            int length = (line[0] - 0x20) & 0x3F;
            if (length == 0)
            {
                finished = true;
                return;
            }

            // length is at most 63, so the 64-byte buffer grows only for counts above 61, and it
            // never shrinks.
            if (output.Length < length + 3)
                output = new byte[length + 3];

            // Each group of four characters yields up to three bytes. For length 4, i=1 writes
            // three bytes and i=5 writes only one, because the guards stop at length.
            for (int i = 1; outputLength < length; i += 4)
            {
                int c0 = CharValue(i);
                int c1 = CharValue(i + 1);
                int c2 = CharValue(i + 2);
                int c3 = CharValue(i + 3);
                // The cast keeps only the low 8 bits, which drops the bits that c1 << 4 and c2 <<
                // 6 shift above the byte.
                output[outputLength++] = (byte)((c0 << 2) | (c1 >> 4));
                if (outputLength < length)
                    output[outputLength++] = (byte)((c1 << 4) | (c2 >> 2));
                if (outputLength < length)
                    output[outputLength++] = (byte)((c2 << 6) | c3);
            }
        }

        /// <summary>
        /// The 6-bit value of the character at the given index; characters missing at a shortened
        /// line end count as zero (the space or backquote encoders write there).
        /// </summary>
        private int CharValue(int index)
        {
            return index < line.Count ? (line[index] - 0x20) & 0x3F : 0;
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
