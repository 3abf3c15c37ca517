/*
 * Rebuilds a message body stored as a chain of segments, where each segment header gives the data
 * length and the offset of the next segment. The chain ends at offset 0 or 0xFFFFFFFF. A revisited
 * offset or a segment running past the end of the file throws InvalidDataException. The collected
 * pieces are copied into one array at the end.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;


namespace RenriVel.Import.Dbx;

internal class Message
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    private struct BodyHeaderStruct
    {
        public uint ObjectMarker;
        public uint BodyLength;
        public uint SegmentLength;
        public uint NextSegmentPtr;
    }

    private byte[] body;

    public byte[] Body
    {
        get
        {
            return this.body;
        }
    }

    internal Message(Stream inputStream, long offset)
    {
        List<byte[]> bodySegments = new List<byte[]>();
        HashSet<long> visitedOffsets = new HashSet<long>();
        long num = 0;
        int destinationIndex = 0;
        // The reader is not disposed, so the shared stream stays open after this constructor.
        BinaryReader binaryReader = new BinaryReader(inputStream);
        while (offset != 0 && offset != 4294967295u)
        {
            if (!visitedOffsets.Add(offset))
            {
                throw new InvalidDataException("Message segment chain refers back to an earlier segment.");
            }

            _ = inputStream.Seek(offset, SeekOrigin.Begin);
            BodyHeaderStruct bodyHeaderStruct = ImportUtils.ReadStruct<BodyHeaderStruct>(binaryReader);
            // Position now sits past the 16-byte header; with a file length of 1000 and a position
            // of 516, 484 bytes remain, so a 500-byte segment throws.
            if (bodyHeaderStruct.SegmentLength > inputStream.Length - inputStream.Position)
            {
                throw new InvalidDataException("Message segment length exceeds the file size.");
            }

            byte[] segment = binaryReader.ReadBytes((int)bodyHeaderStruct.SegmentLength);
            num += segment.Length;
            // The total is capped at the largest array length (0x7FFFFFC7), so the int cast below cannot overflow.
            if (num > 0x7FFFFFC7)
            {
                throw new InvalidDataException("Message body is too large.");
            }

            bodySegments.Add(segment);
            offset = bodyHeaderStruct.NextSegmentPtr;
        }

        body = new byte[(int)num];
        foreach (byte[] item in bodySegments)
        {
            // Example: segments of 512 and 100 bytes give a 612-byte body, with the second segment
            // copied at index 512.
            Array.Copy(item, 0, body, destinationIndex, item.Length);
            destinationIndex += item.Length;
        }
    }
}
