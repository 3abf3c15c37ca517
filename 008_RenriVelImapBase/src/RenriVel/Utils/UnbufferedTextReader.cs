using System;
using System.IO;
using System.Linq;
using System.Text;
using RenriVel.Mail;
namespace RenriVel.Utils
{
	/// <summary>
	/// Reads one byte per stream call so no byte past the returned char or line is consumed;
	/// callers can then read raw data from BaseStream at the same position.
	/// </summary>
	internal sealed class UnbufferedTextReader : TextReader
    {
        private const Int32 bufferSize = 1024;
        private Stream stream;
        private Decoder decoder;
        private Byte[] buffer;
        private Char[] charBuffer;
        private Int32 index;
        public UnbufferedTextReader(Stream stream)
            : this(stream, new Trivial8BitEncoding())
        {
        }
        public UnbufferedTextReader(Stream stream, Encoding encoding)
        {
            this.stream = stream;
            this.decoder = encoding.GetDecoder();
            // Sized for bufferSize chars; ReadLine flushes once index reaches bufferSize, so index
            // never exceeds that count.
            this.buffer = new Byte[encoding.GetMaxByteCount(bufferSize)];
            this.charBuffer = new Char[encoding.GetMaxCharCount(bufferSize)];
        }
        protected override void Dispose(Boolean disposing)
        {
            this.charBuffer = null;
            this.buffer = null;
            this.decoder = null;
            this.stream = null;
            base.Dispose(disposing);
        }
        public override Int32 Read()
        {
            Int32 result;
            while (true)
            {
                // End of stream returns -1 even if bytes of an incomplete char are held; index is
                // left as is.
                Int32 b = this.stream.ReadByte();
                if (b == -1)
                {
                    return -1;
                }
                // Add to internal buffer and increment the index
                this.buffer[this.index] = (Byte)b;
                ++this.index;
                // Contine until we get a value char count larger than 0
                // This is important if the encoding uses multiple bytes per char like e.g. UTF8
                if (this.decoder.GetCharCount(this.buffer, 0, this.index) > 0)
                {
                    // Only the first decoded char is returned; flush is false so the decoder keeps
                    // its state across calls.
                    decoder.GetChars(this.buffer, 0, this.index, this.charBuffer, 0, false);
                    result = this.charBuffer[0];
                    break;
                }
            }
            this.index = 0;
            return result;
        }
        public override String ReadLine()
        {
            Int32 b = 0;
            StringBuilder lineBuilder = new StringBuilder();
            while (true)
            {
                Int32 prev = b;
                b = this.stream.ReadByte();
                if (b == -1)
                {
                    // No more data supplied, so we return nothing to signal the end of the stream.
                    return null;
                }

                // A line ends only on the CRLF pair; a lone '\n' or '\r' stays in the line.
                Boolean breakLine = (b == '\n') && (prev == '\r');
                // If we are full or the line is broken
                if (this.index == bufferSize || breakLine)
                {
                    // The '\n' is never stored, but the preceding '\r' is, so it is decoded and
                    // later cut off.
                    Int32 actualCount = this.decoder.GetChars(this.buffer, 0, this.index, this.charBuffer, 0, breakLine);
                    lineBuilder.Append(this.charBuffer, 0, actualCount);
                    this.index = 0;
                }
                if (breakLine)
                {
                    break;
                }
                // Else add to internal buffer
                this.buffer[this.index] = (Byte)b;
                ++this.index;
            }
            // Remove the last character (the line breaking '\r')
            return lineBuilder.ToString(0, lineBuilder.Length - 1);
        }
        public Stream BaseStream
        {
            get
            {
                return this.stream;
            }
        }

    }
}
