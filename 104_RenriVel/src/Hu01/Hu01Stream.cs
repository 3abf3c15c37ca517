/*
 * Decompresses a HU01-format stream as a forward-only, read-only stream. The first Read checks the
 * 40-byte header and takes the total uncompressed size from offset 32. Later reads load one block
 * at a time into outputBuffer and hand it out across calls. A block is either stored raw or
 * Huffman-coded, using a 256-byte code-length table that HuffmanTree reads and a bit stream that
 * InputBuffer reads, both driven by DecodeBlock. The field size counts the uncompressed bytes
 * still to come, and reading ends when it reaches zero.
 */
using System;
using System.IO;

namespace Hu01
{
	public class Hu01Stream : Stream
	{
		private readonly BinaryReader reader;
		private bool readHeader;
		private byte[] outputBuffer;
		private int outputPosition;
		private uint size;

		public Hu01Stream(Stream baseStream)
		{
			this.reader = new BinaryReader(baseStream);
			this.readHeader = false;
		}
		
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				this.reader.Close();
			}
			
			base.Dispose(disposing);
		}
		
		public override bool CanRead
		{
			get
			{
				return true;
			}
		}
		
		public override bool CanSeek
		{
			get
			{
				return false;
			}
		}
		
		public override bool CanWrite
		{
			get
			{
				return false;
			}
		}
		
		public override void Flush()
		{
		}
		
		public override long Length
		{
			//Length property... we don't know the length so we throw
			get
			{
				throw new NotSupportedException();
			}
		}
		
		public override long Position
		{
			get
			{
				throw new NotSupportedException();
			}
			set
			{
				throw new NotSupportedException();
			}
		}
		
		/// <summary>
		/// Symbols below 0x100 are literal bytes. Other symbols are back-references: bits 4-7 give
		/// n extra distance bits, so the distance is 2^n plus the next n bits, and bits 0-3 give a
		/// length code plus 3. Example: x = 0x123 gives n = 2 and count 3 + 3 = 6, and with peeked
		/// bits 01 the distance is 4|1 = 5.
		/// </summary>
		private static void DecodeBlock(HuffmanTree tree, InputBuffer inputBuffer, byte[] outputBuffer)
		{
			int outputPosition = 0;
			while ( outputPosition < outputBuffer.Length )
			{
				short x = tree.Lookup(inputBuffer);
				if (x < 0x100)
				{
					outputBuffer[outputPosition++] = (byte)x;
					continue;
				}
				byte goback = (byte)((x >> 4) & 0xF);
				// The distance bits are only peeked here and skipped at the end, after any extra
				// length bytes come from the byte stream, because SkipBits refills from that same
				// stream.
				uint relocation = (1u << goback) | inputBuffer.PeekBits(goback);
				int copySource = outputPosition - (int)relocation;
				int count = x & 0xF;
				// Length code 15 takes one more byte, and a byte of 0xFF means a 16-bit length
				// follows instead.
				if (count == 15)
				{
					byte extra = inputBuffer.ReadByte();
					if (extra < 0xFF)
					{
						count += extra;
					}
					else
					{
						count = inputBuffer.ReadUInt16();
					}
				}
				count += 3;
				// A reference before the block start, or one that runs past the block end, is
				// rejected before anything is copied.
				if (copySource < 0 || count > outputBuffer.Length - outputPosition)
				{
					throw new IOException("Invalid back-reference in compressed block");
				}
				// Copying one byte at a time lets a reference overlap its own output, so distance
				// 1 with count 6 repeats the last byte six times.
				while (count > 0)
				{
					outputBuffer[outputPosition++] = outputBuffer[copySource++];
					count--;
				}
				inputBuffer.SkipBits(goback);
			}
		}
		
		public override int Read(byte[] buffer, int offset, int count)
		{
			if (!readHeader)
			{
				byte[] header = reader.ReadBytes(40);
				if (header.Length != 40)
				{
					throw new IOException("Truncated header");
				}
				if (header[0] != 'H' || header[1] != 'U' || header[2] != '0' || header[3] != '1')
				{
					throw new IOException("Invalid header magic");
				}
				if (BitConverter.ToUInt32(header, 4) != 40)
				{
					throw new IOException("Invalid header size");
				}
				// Total uncompressed size across all blocks, used to tell when no more block
				// headers should be read.
				size = BitConverter.ToUInt32(header, 32);

				readHeader = true;
			}
			
			if (outputBuffer == null)
			{
				if (size > 0)
				{
					byte[] blockHeader = reader.ReadBytes(4);
					// A clean end of input before size reaches zero still ends the stream quietly.
					if (blockHeader.Length == 0)
					{
						return 0;
					}
					if (blockHeader.Length != 4 || (blockHeader[0] != 'S' && blockHeader[1] != 'C' && blockHeader[2] != 'B' && blockHeader[3] != 'H'))
					{
						throw new IOException("Invalid block header");
					}
					uint unpacked_backup_size = reader.ReadUInt32();
					uint unpacked_size = reader.ReadUInt32();
					uint packed_backup_size = reader.ReadUInt32();
					uint packed_size = reader.ReadUInt32();
					if (unpacked_size > size)
					{
						throw new IOException("Invalid block size");
					}
					// Equal packed and unpacked sizes mark a block stored without compression.
					if (packed_size == unpacked_size)
					{
						outputBuffer = reader.ReadBytes((int)packed_size);
					}
					else
					{
						if (packed_size < 256)
						{
							throw new IOException("Invalid block size");
						}
						byte[] data = reader.ReadBytes(256);
						if (data.Length < 256)
						{
							throw new IOException("End of stream reached where Huffman tree code lengths were expected");
						}
						HuffmanTree tree = new HuffmanTree(data);
						// After the 256-byte table, the rest of the packed bytes are the bit
						// stream.
						InputBuffer inputBuffer = new InputBuffer(reader.ReadBytes((int)packed_size - 256));
						outputBuffer = new byte[unpacked_size];
						DecodeBlock(tree, inputBuffer, outputBuffer);
					}
					outputPosition = 0;

					size -= (uint)outputBuffer.Length;
				}
				else
				{
					return 0;
				}
			}
			// Each call returns at most the rest of the current block. For example, with 1000
			// bytes left and count 4096 it returns 1000, and the next call loads the next block.
			int len = Math.Min(count, outputBuffer.Length - outputPosition);
			Array.Copy(outputBuffer, outputPosition, buffer, offset, len);
			outputPosition += len;
			if (outputPosition == outputBuffer.Length)
			{
				outputBuffer = null;
			}
			return len;
		}
		
		public override long Seek(long offset, SeekOrigin origin)
		{
			throw new NotSupportedException();
		}
		
		public override void SetLength(long value)
		{
			throw new NotSupportedException();
		}
		
		public override void Write(byte[] buffer, int offset, int count)
		{
			throw new NotSupportedException();
		}
	}
}
