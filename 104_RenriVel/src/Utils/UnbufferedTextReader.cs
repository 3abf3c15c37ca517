/*
 * Reads text from a stream one byte at a time through a Trivial8BitEncoding decoder. Neither read
 * method consumes bytes past the character or line it returns, so BaseStream can be read directly
 * in between.
 */
using System.IO;
using System.Text;

namespace RenriVel.Utils {
	public sealed class UnbufferedTextReader: TextReader {
		private Stream stream;

		private Decoder decoder;
		private byte[] buffer;
		private char[] charBuffer;
		private int index;

		public UnbufferedTextReader(Stream stream) {
			Encoding encoding = new Trivial8BitEncoding();
			this.stream = stream;
			decoder = encoding.GetDecoder();
			buffer = new byte[encoding.GetMaxByteCount(1024)];
			charBuffer = new char[1024];
		}

		protected override void Dispose(bool disposing) {
			charBuffer = null;
			buffer = null;
			decoder = null;
			stream = null;
			base.Dispose(disposing);
		}

		/// <summary>
		/// Feeds bytes into the shared buffer until the decoder reports at least one character,
		/// then returns the first one and resets index. At end of stream it returns -1 and leaves
		/// any buffered bytes in place.
		/// </summary>
		public override int Read() {
			int readByte;
			do {
				readByte = stream.ReadByte();
				if(readByte == -1) {
					return -1;
				} else {
					buffer[index] = (byte)readByte;
					index++;
				}
			} while(decoder.GetCharCount(buffer, 0, index) == 0);

			decoder.GetChars(buffer, 0, index, charBuffer, 0, false);
			index = 0;
			return charBuffer[0];
		}

		public override string ReadLine() {
			int readByte = 0;
      StringBuilder sb = new StringBuilder();
      while(true) {
        int lastByte = readByte;
        readByte = stream.ReadByte();
        // End of stream returns null even when part of a line was already read.
        if (readByte == -1)
          return null;
        // Buffered bytes are decoded at CRLF or once 1024 bytes are held. A bare LF does not end a
        // line; only CR followed by LF does.
        if ((readByte == 10 && lastByte == 13) || index == 1024) {
          int charCount = decoder.GetChars(buffer, 0, index, charBuffer, 0, false);
          sb.Append(charBuffer, 0, charCount);
          index = 0;
        }
        if (readByte == 10 && lastByte == 13)
          break;
        buffer[index] = (byte)readByte;
        index++;
      }
      // At CRLF the CR is already buffered, so the text ends with it; for abc CR LF the builder
      // holds abc plus CR, and abc is returned.
      return sb.ToString(0, sb.Length - 1);
		}
    public Stream BaseStream {
      get {
        return stream;
      }
    }
  }
}
