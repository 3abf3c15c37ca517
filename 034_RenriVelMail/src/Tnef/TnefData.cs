/*
 * Reads one TNEF attribute record from a BinaryReader in its stored order: a level byte, a 32-bit
 * attribute type, a 32-bit data length, the data bytes and then a 16-bit checksum that is read and
 * discarded. TnefBody simply pairs a body type with its content bytes.
 */
using System.Diagnostics.CodeAnalysis;

namespace RenriVel.Mail.Tnef;

internal class TnefBody(TnefBodyType type, byte[] content)
{
    public TnefBodyType Type => type;

    public byte[] Content => content;
}

internal class TnefObject
{
    public TnefObject(BinaryReader reader) 
    {
        level = (TnefLevel)reader.ReadByte();
        type = (TnefAttributeType)reader.ReadUInt32();
        length = reader.ReadInt32();
        data = ReadData(reader, length);
        
        // Skip past checksum
        reader.ReadUInt16();
    }

    /// <summary>
    /// Payloads up to 81920 bytes are read in one call, and larger ones in chunks, e.g. 200000
    /// bytes as 81920, 81920 and 36160. A short chunk means the stream ended, so Data can be
    /// shorter than Length.
    /// </summary>
    private static byte[] ReadData(BinaryReader reader, int length)
    {
        const int chunkSize = 81920;

        if (length <= chunkSize)
        {
            return reader.ReadBytes(length);
        }

        using var buffer = new MemoryStream();
        int remaining = length;

        while (remaining > 0)
        {
            int requested = Math.Min(remaining, chunkSize);
            byte[] part = reader.ReadBytes(requested);
            buffer.Write(part, 0, part.Length);

            if (part.Length < requested)
            {
                break;
            }

            remaining -= part.Length;
        }

        return buffer.ToArray();
    }

    private TnefLevel level;

    public TnefLevel Level => level;

    private TnefAttributeType type;

    public TnefAttributeType Type => type;

    private int length;

    public int Length => length;

    private byte[] data;

    public byte[] Data => data;
}
