// Stand-in for the LZX decoder the OAB synchronizer names as Microsoft.Xna.Framework.LzxDecoder (no registry serves
// one for net48). A small LZX DELTA (LZXD, MS-PATCH) decoder, as the OAB files use: 32 KB frames each preceded by a
// 16-bit chunk size, window of 2^15..2^25 bytes, optional reference data for binary patches, E8 call translation.
// Decompress returns 0 on success and -1 on corrupt input.
using System;
using System.IO;

namespace Microsoft.Xna.Framework
{
	/// <summary>
	/// Decodes LZX DELTA data into a sliding window of 2^window bytes. Decompress reads the input
	/// as 16-bit little-endian words, one 32 KB frame after another, and ReadBlockHeader starts
	/// each verbatim (1), aligned (2) or uncompressed (3) block, rebuilding the Huffman tables from
	/// length deltas that carry over between blocks. DecodeMatch copies matches and can reach back
	/// into reference data kept at the end of the window. The window, its position, the repeat
	/// offsets r0 to r2, the block state and the E8 position all persist between calls, so one
	/// instance must decode one stream in order. Each finished frame is written by WriteFrame, and
	/// corrupt input makes Decompress return -1.
	/// </summary>
	public class LzxDecoder
	{
		const int MinMatch = 2;
		const int MaxMatch = 257;
		const int NumChars = 256;
		const int NumPrimaryLengths = 7;
		const int NumSecondaryLengths = 249;
		const int FrameSize = 32768;
		const int PretreeMaxSymbols = 20, PretreeTableBits = 6;
		const int MainTreeMaxSymbols = NumChars + 290 * 8, MainTreeTableBits = 12;
		const int LengthMaxSymbols = NumSecondaryLengths + 1, LengthTableBits = 12;
		const int AlignedMaxSymbols = 8, AlignedTableBits = 7;
		const int LenTableSafety = 64;

		static readonly int[] PositionSlots = { 30, 32, 34, 36, 38, 42, 50, 66, 98, 162, 290 };
		static readonly uint[] PositionBase = new uint[290];

		static LzxDecoder()
		{
			for (int i = 1; i < PositionBase.Length; i++)
				PositionBase[i] = PositionBase[i - 1] + (1u << ExtraBits(i - 1));
		}

		static int ExtraBits(int slot) => slot < 4 ? 0 : slot < 36 ? slot / 2 - 1 : 17;

		readonly byte[] window;
		readonly uint windowSize;
		readonly int mainElements;
		uint windowPosn, framePosn, refDataSize;
		uint r0 = 1, r1 = 1, r2 = 1;
		bool headerRead, intelStarted, lengthEmpty;
		int intelFileSize, intelCurPos, frame;
		int blockType, blockLength, blockRemaining;
		long offset;

		readonly byte[] pretreeLen = new byte[PretreeMaxSymbols + LenTableSafety];
		readonly ushort[] pretreeTable = new ushort[(1 << PretreeTableBits) + PretreeMaxSymbols * 2];
		readonly byte[] mainTreeLen = new byte[MainTreeMaxSymbols + LenTableSafety];
		readonly ushort[] mainTreeTable = new ushort[(1 << MainTreeTableBits) + MainTreeMaxSymbols * 2];
		readonly byte[] lengthLen = new byte[LengthMaxSymbols + LenTableSafety];
		readonly ushort[] lengthTable = new ushort[(1 << LengthTableBits) + LengthMaxSymbols * 2];
		readonly byte[] alignedLen = new byte[AlignedMaxSymbols + LenTableSafety];
		readonly ushort[] alignedTable = new ushort[(1 << AlignedTableBits) + AlignedMaxSymbols * 2];

		// bit input: 16-bit little-endian words, read most significant bit first
		Stream input;
		long inputLeft;
		uint bitBuffer;
		int bitsLeft;

		public LzxDecoder(int window)
		{
			// The XNA/MonoGame decoder accepts only 15 to 21 and throws its own exception type.
			// This one accepts up to 25 (a 32 MB window) and throws ArgumentOutOfRangeException.
			if (window < 15 || window > 25)
				throw new ArgumentOutOfRangeException(nameof(window));
			windowSize = 1u << window;
			this.window = new byte[windowSize];
			mainElements = NumChars + (PositionSlots[window - 15] << 3);
		}

		/// <summary>Places the data a patch refers to before the start of the output (LZX DELTA); call before Decompress.</summary>
		public void SetReferenceData(byte[] data)
		{
			// The XNA/MonoGame decoder has no such method. The data may be set only before the
			// first frame (offset 0), and it must fit the window. It is stored right-aligned, so a
			// window of 2^15 bytes given 1000 bytes holds them at 31768 to 32767.
			if (offset != 0 || data.Length > windowSize)
				throw new InvalidOperationException();
			Buffer.BlockCopy(data, 0, window, (int)(windowSize - data.Length), data.Length);
			refDataSize = (uint)data.Length;
		}

		class CorruptException : Exception { }

		byte ReadByte()
		{
			if (inputLeft <= 0)
				return 0;
			inputLeft--;
			int b = input.ReadByte();
			return b < 0 ? (byte)0 : (byte)b;
		}

		void EnsureBits(int n)
		{
			while (bitsLeft < n)
			{
				int lo = ReadByte();
				int hi = ReadByte();
				bitBuffer |= (uint)((hi << 8) | lo) << (32 - 16 - bitsLeft);
				bitsLeft += 16;
			}
		}

		uint PeekBits(int n) => bitBuffer >> (32 - n);

		void RemoveBits(int n)
		{
			bitBuffer = n == 32 ? 0 : bitBuffer << n;
			bitsLeft -= n;
		}

		uint ReadBits(int n)
		{
			if (n == 0)
				return 0;
			EnsureBits(n);
			uint value = PeekBits(n);
			RemoveBits(n);
			return value;
		}

		int ReadHuffSym(ushort[] table, byte[] lengths, int tableBits, int maxSymbols)
		{
			EnsureBits(16);
			int sym = table[PeekBits(tableBits)];
			if (sym >= maxSymbols)
			{
				uint i = 1u << (32 - tableBits);
				do
				{
					if ((i >>= 1) == 0)
						throw new CorruptException();
					sym = table[(sym << 1) | ((bitBuffer & i) != 0 ? 1 : 0)];
				} while (sym >= maxSymbols);
			}
			RemoveBits(lengths[sym]);
			return sym;
		}

		static bool MakeDecodeTable(int nsyms, int nbits, byte[] length, ushort[] table)
		{
			uint pos = 0;
			uint tableMask = 1u << nbits;
			uint bitMask = tableMask >> 1;

			for (int bitNum = 1; bitNum <= nbits; bitNum++)
			{
				for (int sym = 0; sym < nsyms; sym++)
				{
					if (length[sym] != bitNum)
						continue;
					uint leaf = pos;
					if ((pos += bitMask) > tableMask)
						return false;
					for (uint fill = bitMask; fill-- > 0;)
						table[leaf++] = (ushort)sym;
				}
				bitMask >>= 1;
			}

			if (pos == tableMask)
				return true;

			for (uint sym = pos; sym < tableMask; sym++)
				table[sym] = 0xFFFF;

			uint nextSymbol = (tableMask >> 1) < nsyms ? (uint)nsyms : tableMask >> 1;
			pos <<= 16;
			tableMask <<= 16;
			bitMask = 1u << 15;

			for (int bitNum = nbits + 1; bitNum <= 16; bitNum++)
			{
				for (int sym = 0; sym < nsyms; sym++)
				{
					if (length[sym] != bitNum)
						continue;
					if (pos >= tableMask)
						return false;
					uint leaf = pos >> 16;
					for (int fill = 0; fill < bitNum - nbits; fill++)
					{
						if (table[leaf] == 0xFFFF)
						{
							table[nextSymbol << 1] = 0xFFFF;
							table[(nextSymbol << 1) + 1] = 0xFFFF;
							table[leaf] = (ushort)nextSymbol++;
						}
						leaf = (uint)table[leaf] << 1;
						if (((pos >> (15 - fill)) & 1) != 0)
							leaf++;
					}
					table[leaf] = (ushort)sym;
					pos += bitMask;
				}
				bitMask >>= 1;
			}

			return pos == tableMask;
		}

		void BuildTable(int nsyms, int nbits, byte[] length, ushort[] table)
		{
			if (!MakeDecodeTable(nsyms, nbits, length, table))
				throw new CorruptException();
		}

		// The code lengths of lens[first..last) as deltas from the previous block's, coded with a pretree.
		void ReadLengths(byte[] lens, int first, int last)
		{
			for (int x = 0; x < 20; x++)
				pretreeLen[x] = (byte)ReadBits(4);
			BuildTable(PretreeMaxSymbols, PretreeTableBits, pretreeLen, pretreeTable);

			for (int x = first; x < last;)
			{
				int z = ReadHuffSym(pretreeTable, pretreeLen, PretreeTableBits, PretreeMaxSymbols);
				if (z == 17)
				{
					int y = (int)ReadBits(4) + 4;
					while (y-- > 0) lens[x++] = 0;
				}
				else if (z == 18)
				{
					int y = (int)ReadBits(5) + 20;
					while (y-- > 0) lens[x++] = 0;
				}
				else if (z == 19)
				{
					int y = (int)ReadBits(1) + 4;
					z = ReadHuffSym(pretreeTable, pretreeLen, PretreeTableBits, PretreeMaxSymbols);
					z = lens[x] - z;
					if (z < 0) z += 17;
					while (y-- > 0) lens[x++] = (byte)z;
				}
				else
				{
					z = lens[x] - z;
					if (z < 0) z += 17;
					lens[x++] = (byte)z;
				}
			}
		}

		uint ReadMatchOffset(int slot, bool aligned)
		{
			switch (slot)
			{
				case 0:
					return r0;
				case 1:
				{
					uint o = r1; r1 = r0; r0 = o;
					return o;
				}
				case 2:
				{
					uint o = r2; r2 = r0; r0 = o;
					return o;
				}
				case 3:
					r2 = r1; r1 = r0; r0 = 1;
					return 1;
			}

			int extra = ExtraBits(slot);
			uint matchOffset = PositionBase[slot] - 2;
			if (!aligned)
			{
				matchOffset += ReadBits(extra);
			}
			else if (extra > 3)
			{
				matchOffset += ReadBits(extra - 3) << 3;
				matchOffset += (uint)ReadHuffSym(alignedTable, alignedLen, AlignedTableBits, AlignedMaxSymbols);
			}
			else if (extra == 3)
			{
				matchOffset += (uint)ReadHuffSym(alignedTable, alignedLen, AlignedTableBits, AlignedMaxSymbols);
			}
			else if (extra > 0)
			{
				matchOffset += ReadBits(extra);
			}
			else
			{
				matchOffset = 1;
			}
			r2 = r1; r1 = r0; r0 = matchOffset;
			return matchOffset;
		}

		int DecodeMatch(int mainElement, bool aligned)
		{
			mainElement -= NumChars;
			int matchLength = mainElement & NumPrimaryLengths;
			if (matchLength == NumPrimaryLengths)
			{
				if (lengthEmpty)
					throw new CorruptException();
				matchLength += ReadHuffSym(lengthTable, lengthLen, LengthTableBits, LengthMaxSymbols);
			}
			matchLength += MinMatch;

			uint matchOffset = ReadMatchOffset(mainElement >> 3, aligned);

			// LZX DELTA: the longest match length announces a longer one
			if (matchLength == MaxMatch)
			{
				int extraLen;
				EnsureBits(3);
				if (PeekBits(1) == 0)
				{
					RemoveBits(1);
					extraLen = (int)ReadBits(8);
				}
				else if (PeekBits(2) == 2)
				{
					RemoveBits(2);
					extraLen = (int)ReadBits(10) + 0x100;
				}
				else if (PeekBits(3) == 6)
				{
					RemoveBits(3);
					extraLen = (int)ReadBits(12) + 0x500;
				}
				else
				{
					RemoveBits(3);
					extraLen = (int)ReadBits(15);
				}
				matchLength += extraLen;
			}

			if (windowPosn + matchLength > windowSize)
				throw new CorruptException();

			uint dest = windowPosn;
			int i = matchLength;
			if (matchOffset > windowPosn)
			{
				// reaches back past the start: into the reference data at the end of the window
				if (matchOffset > offset && matchOffset - windowPosn > refDataSize)
					throw new CorruptException();
				uint j = matchOffset - windowPosn;
				if (j > windowSize)
					throw new CorruptException();
				uint src = windowSize - j;
				if (j < i)
				{
					i -= (int)j;
					while (j-- > 0) window[dest++] = window[src++];
					src = 0;
				}
				while (i-- > 0) window[dest++] = window[src++];
			}
			else
			{
				uint src = dest - matchOffset;
				while (i-- > 0) window[dest++] = window[src++];
			}
			windowPosn += (uint)matchLength;
			return matchLength;
		}

		void ReadBlockHeader()
		{
			// an uncompressed block of odd length is followed by a padding byte
			if (blockType == 3 && (blockLength & 1) != 0)
				ReadByte();

			blockType = (int)ReadBits(3);
			uint hi = ReadBits(16);
			uint lo = ReadBits(8);
			blockRemaining = blockLength = (int)((hi << 8) | lo);

			switch (blockType)
			{
				case 2:
					for (int i = 0; i < 8; i++)
						alignedLen[i] = (byte)ReadBits(3);
					BuildTable(AlignedMaxSymbols, AlignedTableBits, alignedLen, alignedTable);
					goto case 1;
				case 1:
					ReadLengths(mainTreeLen, 0, 256);
					ReadLengths(mainTreeLen, 256, mainElements);
					BuildTable(mainElements, MainTreeTableBits, mainTreeLen, mainTreeTable);
					if (mainTreeLen[0xE8] != 0)
						intelStarted = true;
					ReadLengths(lengthLen, 0, NumSecondaryLengths);
					lengthEmpty = false;
					if (!MakeDecodeTable(LengthMaxSymbols, LengthTableBits, lengthLen, lengthTable))
					{
						for (int i = 0; i < LengthMaxSymbols; i++)
							if (lengthLen[i] != 0)
								throw new CorruptException();
						lengthEmpty = true;
					}
					break;
				case 3:
					intelStarted = true;
					// 1 to 16 bits of padding up to the next 16-bit boundary, then R0, R1, R2
					if (bitsLeft == 0)
						EnsureBits(16);
					bitsLeft = 0;
					bitBuffer = 0;
					r0 = ReadUInt32();
					r1 = ReadUInt32();
					r2 = ReadUInt32();
					break;
				default:
					throw new CorruptException();
			}
		}

		uint ReadUInt32()
		{
			uint b0 = ReadByte(), b1 = ReadByte(), b2 = ReadByte(), b3 = ReadByte();
			return b0 | (b1 << 8) | (b2 << 16) | (b3 << 24);
		}

		/// <summary>
		/// Decodes outLen bytes from the next inLen bytes of inData into outData; 0 on success, -1 when the data is
		/// corrupt. The input is left right after the inLen bytes when it can seek.
		/// </summary>
		public int Decompress(Stream inData, int inLen, Stream outData, int outLen)
		{
			// The start position is taken only from a seekable stream, so the repositioning in
			// finally happens even on -1. Without seeking, the input is left wherever decoding
			// stopped.
			long start = inData.CanSeek ? inData.Position : -1;
			input = inData;
			inputLeft = inLen;
			bitBuffer = 0;
			bitsLeft = 0;
			long end = offset + outLen;
			try
			{
				while (offset < end)
				{
					// each frame starts with its 16-bit chunk size (LZX DELTA)
					EnsureBits(16);
					RemoveBits(16);

					if (!headerRead)
					{
						uint i = 0, j = 0;
						if (ReadBits(1) != 0)
						{
							i = ReadBits(16);
							j = ReadBits(16);
						}
						intelFileSize = (int)((i << 16) | j);
						headerRead = true;
					}

					int frameSize = (int)Math.Min(FrameSize, end - offset);
					int bytesTodo = (int)(framePosn + frameSize - windowPosn);
					while (bytesTodo > 0)
					{
						if (blockRemaining == 0)
							ReadBlockHeader();

						int thisRun = Math.Min(blockRemaining, bytesTodo);
						bytesTodo -= thisRun;
						blockRemaining -= thisRun;

						switch (blockType)
						{
							case 1:
							case 2:
								while (thisRun > 0)
								{
									int mainElement = ReadHuffSym(mainTreeTable, mainTreeLen, MainTreeTableBits, MainTreeMaxSymbols);
									if (mainElement < NumChars)
									{
										window[windowPosn++] = (byte)mainElement;
										thisRun--;
									}
									else
									{
										thisRun -= DecodeMatch(mainElement, blockType == 2);
									}
								}
								break;
							case 3:
								while (thisRun-- > 0)
									window[windowPosn++] = ReadByte();
								thisRun = 0;
								break;
						}

						// a final match that ran past this run is taken from the rest of the block
						if (thisRun < 0)
						{
							if (-thisRun > blockRemaining)
								throw new CorruptException();
							blockRemaining -= -thisRun;
						}
					}

					if (windowPosn - framePosn != frameSize)
						throw new CorruptException();

					// frames start on 16-bit boundaries
					if (bitsLeft > 0)
						EnsureBits(16);
					if ((bitsLeft & 15) != 0)
						RemoveBits(bitsLeft & 15);

					WriteFrame(outData, frameSize);

					offset += frameSize;
					framePosn += (uint)frameSize;
					frame++;
					if (windowPosn == windowSize)
						windowPosn = 0;
					if (framePosn == windowSize)
						framePosn = 0;
				}
			}
			catch (CorruptException)
			{
				return -1;
			}
			catch (IndexOutOfRangeException)
			{
				return -1;
			}
			finally
			{
				if (start >= 0)
					inData.Position = start + inLen;
				input = null;
			}
			return 0;
		}

		// Writes the frame just decoded, with the E8 (x86 CALL) translation undone when the stream uses it.
		void WriteFrame(Stream outData, int frameSize)
		{
			// The E8 translation is applied only to frames longer than 10 bytes, and only within
			// the first 32768 frames. Its position counter still advances over frames that are not
			// translated.
			if (intelStarted && intelFileSize != 0 && frame < 32768 && frameSize > 10)
			{
				var data = new byte[frameSize];
				Buffer.BlockCopy(window, (int)framePosn, data, 0, frameSize);
				int curPos = intelCurPos;
				int p = 0;
				while (p < frameSize - 10)
				{
					if (data[p++] != 0xE8)
					{
						curPos++;
						continue;
					}
					int absOff = data[p] | (data[p + 1] << 8) | (data[p + 2] << 16) | (data[p + 3] << 24);
					if (absOff >= -curPos && absOff < intelFileSize)
					{
						int relOff = absOff >= 0 ? absOff - curPos : absOff + intelFileSize;
						data[p] = (byte)relOff;
						data[p + 1] = (byte)(relOff >> 8);
						data[p + 2] = (byte)(relOff >> 16);
						data[p + 3] = (byte)(relOff >> 24);
					}
					p += 4;
					curPos += 5;
				}
				intelCurPos += frameSize;
				outData.Write(data, 0, frameSize);
			}
			else
			{
				if (intelFileSize != 0)
					intelCurPos += frameSize;
				outData.Write(window, (int)framePosn, frameSize);
			}
		}
	}
}
