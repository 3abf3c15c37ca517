/*
 * Builds a canonical Huffman decoder for 512 symbols from 256 bytes, each holding two 4-bit code
 * lengths (low nibble for the even symbol, high for the odd one). Codes of up to 10 bits fill a
 * 1024-entry direct table. Longer codes, up to 15 bits, store a negative node reference there and
 * continue bit by bit through left and right. Entries hold symbol << 4 | length, so Lookup can
 * skip exactly the code's bits.
 */
namespace Hu01
{
	public class HuffmanTree
	{
		private readonly short[] lookup;
		private readonly short[] left;
		private readonly short[] right;

		public HuffmanTree(byte[] codeLengths)
		{
			const int maxCodeLength = 15;
			const int nrOfMainElements = 256;
			uint[] blCount = new uint[maxCodeLength + 1];
			for (int i = 0; i < nrOfMainElements; i++)
			{
				blCount[codeLengths[i] & 0xF]++;
				blCount[codeLengths[i] >> 4]++;
			}
			// Length zero means an unused symbol and must not shift the codes.
			blCount[0] = 0;
			
			uint[] next_code = new uint[maxCodeLength + 1];
			unchecked
			{
				uint code = 0;
				for (int bits = 1; bits <= maxCodeLength; bits++)
				{
					// The first code of each length is the previous first code plus the count of
					// the shorter length, doubled.
					code = (code + blCount[bits - 1]) << 1;
					next_code[bits] = code;
				}
			}
			
			short nextFree = 0;
			left = new short[3072];
			right = new short[3072];
			lookup = new short[1024];
			for (short i = 0; i < nrOfMainElements * 2; i++)
			{
				byte length = (byte)((codeLengths[i >> 1] >> ((i & 1) << 2)) & 0xF);
				if (length == 0)
					continue;
				short code = (short)(next_code[length]++);
				short value = (short)((i << 4) | length);
				if (length <= 10)
				{
					// A short code fills every slot sharing its prefix: length 8 and code 5 fill
					// lookup[20..23].
					for (int j = (1 << (10 - length)) - 1; j >= 0; j--)
						lookup[(code << (10 - length)) + j] = value;
				}
				else
				{
					int stepsLeft = length - 10;
					int nextBit = 1 << (stepsLeft - 1);
					int lookupIndex = (code >> stepsLeft) & 0x3FF;
					short[] treeRow = lookup;
					do
					{
						short current = treeRow[lookupIndex];
						if (current == 0)
						{
							// extend tree
							
							current = treeRow[lookupIndex] = (short)(-(nextFree + 1));
							nextFree++;
						}
						
						treeRow = (code & nextBit) == 0 ? this.left : this.right;
						lookupIndex = (-current - 1);
						
						nextBit >>= 1;
						stepsLeft--;
					}
					while (stepsLeft != 0);
					treeRow[lookupIndex] = value;
				}
			}
		}
		
		public short Lookup(InputBuffer inputBuffer)
		{
			short result = lookup[inputBuffer.PeekBits(10)];
			if (result < 0)
			{
				// it was route -> follow tree
				inputBuffer.SkipBits(10);
				do
				{
					if (inputBuffer.PeekBits(1) > 0) // odd
					{
						result = right[-result - 1];
					}
					else // even
					{
						result = left[-result - 1];
					}
					inputBuffer.SkipBits(1);
				}
				while (result < 0);
			}
			else
			{
				inputBuffer.SkipBits((byte)result & 0xF);
			}
			return (short)(result >> 4);
		}
	}
}
