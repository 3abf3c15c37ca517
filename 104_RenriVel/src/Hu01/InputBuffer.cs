/*
 * Keeps a 32-bit window whose top bits are the next unread bits, filled from little-endian 16-bit
 * words. The byte offset runs ahead of the window, so direct ReadByte or ReadUInt16 calls take
 * bytes after those already loaded.
 */
namespace Hu01
{
	/// <summary>
	/// Represents the specific bit-buffer used by the Huffman decoder.
	/// </summary>
	public class InputBuffer
	{
		private readonly byte[] buffer;
		private int offset;
		private uint bitBuffer;
		private int validBits;

		public InputBuffer(byte[] buffer)
		{
			this.buffer = buffer;
			offset = 0;
			bitBuffer = ((uint)ReadUInt16() << 16) | ReadUInt16();
			validBits = 16;
		}
		
		public ushort PeekBits(int count)
		{
			if (count == 0)
				return 0;
			return (ushort)(bitBuffer >> (32 - count));
		}

		public void SkipBits(int count)
		{
			bitBuffer <<= count;
			validBits -= count;
			if (validBits < 0)
			{
				// Once the window runs out, the next 16-bit word is shifted in just below the bits
				// still left.
				bitBuffer |= (uint)ReadUInt16() << -validBits;
				validBits += 16;
			}
		}
		
		public ushort ReadUInt16()
		{
			if (offset < buffer.Length - 1)
				return (ushort)(buffer[offset++] | (buffer[offset++] << 8));
			else
				return ReadByte();
		}
		
		public byte ReadByte()
		{
			// Reading past the end yields zeros, so a short stream decodes as zero bits.
			if (offset < buffer.Length)
				return buffer[offset++];
			else
				return 0;
		}
	}
}
