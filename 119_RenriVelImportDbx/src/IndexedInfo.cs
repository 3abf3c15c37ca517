/*
 * Decodes a dbx indexed record laid out as a 12-byte header, then Entries four-byte index words,
 * then a data area. Each word's low 7 bits give a field index. With bit 0x80 set, its upper 24
 * bits are the value itself; otherwise they are an offset into the data area. Every field ends up
 * as a byte array in a Hashtable keyed by index, and the To* methods read it from there.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;


namespace RenriVel.Import.Dbx;

internal class IndexedInfo
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    private struct IndexedInfoHeaderStruct
    {
        public uint ObjectMarker;
        public uint BodyLength;
        public ushort Length;
        public byte Entries;
        public byte Changes;
    }

    private IndexedInfoHeaderStruct buffer = default;
    private Hashtable indexedInfo;

    internal IndexedInfo(Stream inputStream, long offset)
    {
        using BinaryReader binaryReader = new BinaryReader(inputStream, Encoding.UTF8, true);
        List<DictionaryEntry> list = [];
        indexedInfo = new Hashtable();
        _ = inputStream.Seek(offset, SeekOrigin.Begin);
        buffer = ImportUtils.ReadStruct<IndexedInfoHeaderStruct>(binaryReader);
        for (int i = 0; i < (int)buffer.Entries; i++)
        {
            uint num = binaryReader.ReadUInt32();
            // Example: the word 0x00123481 has bit 0x80 set, so field 1 holds 0x1234, stored as
            // four little-endian bytes with a zero top byte.
            bool flag = (num & 0x80) == 128;
            uint num2 = num & 0x7F;
            long num3 = num >> 8;
            if (flag)
            {
                indexedInfo.Add((int)num2, new byte[4]
                {
                        (byte)num3,
                        (byte)(num3 >> 8),
                        (byte)(num3 >> 16),
                        0
                });
                continue;
            }

            list.Add(new DictionaryEntry((int)num2, num3));
        }

        // BodyLength closes the list so the last indirect field has an end, and its key is never
        // stored because the loop stops before it. Each length is the gap to the next listed
        // offset: offsets 0 and 12 with BodyLength 20 give 12 and 8 bytes. A decreasing offset
        // gives a negative length, and ReadBytes throws.
        list.Add(new DictionaryEntry((byte)255, (long)(ulong)buffer.BodyLength));
        for (int j = 0; j < list.Count - 1; j++)
        {
            DictionaryEntry dictionaryEntry = list[j];
            DictionaryEntry dictionaryEntry2 = list[j + 1];
            // The data area follows the header and index, e.g. 3 entries put it at offset + 24.
            _ = inputStream.Seek(offset + Marshal.SizeOf(buffer) + buffer.Entries * 4 + (long)dictionaryEntry.Value, SeekOrigin.Begin);
            indexedInfo.Add(dictionaryEntry.Key, binaryReader.ReadBytes((int)((long)dictionaryEntry2.Value - (long)dictionaryEntry.Value)));
        }
    }

    internal string ToString(int index)
    {
        byte[] array = (byte[])indexedInfo[index];
        if (array == null)
        {
            return string.Empty;
        }

        string @string = Encoding.GetEncoding(0).GetString(array);
        // Text ends at the first NUL; if there is none, IndexOf returns -1 and Substring throws.
        return @string.Substring(0, @string.IndexOf('\0'));
    }

    internal uint ToUint(int index)
    {
        byte[] array = (byte[])indexedInfo[index];
        if (array == null)
        {
            return uint.MaxValue;
        }

        return (uint)(array[0] + (array[1] << 8) + (array[2] << 16) + (array[3] << 24));
    }

    internal DateTime ToDateTime(int index)
    {
        byte[] array = (byte[])indexedInfo[index];
        if (array == null)
        {
            return DateTime.MaxValue;
        }

        try
        {
            return DateTime.FromFileTimeUtc((long)((ulong)array[0] + ((ulong)array[1] << 8) + ((ulong)array[2] << 16) + ((ulong)array[3] << 24) + ((ulong)array[4] << 32) + ((ulong)array[5] << 40) + ((ulong)array[6] << 48) + ((ulong)array[7] << 56)));
        }
        catch (ArgumentOutOfRangeException)
        {
            // An out-of-range or negative FILETIME reads as MinValue, while an absent field reads
            // as MaxValue.
            return DateTime.MinValue;
        }
    }
}
