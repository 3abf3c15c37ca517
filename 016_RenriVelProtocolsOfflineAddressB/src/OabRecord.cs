// RenriVel.Protocols.OfflineAddressBook/OabRecord.cs
using RenriVel.Mapi.Base;
using System;
using static System.Buffer;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace RenriVel.Protocols.OfflineAddressBook
{
    /// <summary>
    /// Represents an OAL record and provides methods
    /// to read it from a byte stream.
    /// </summary>
    public class OabRecord
    {
        uint[] propertyIds;

        /// <summary>
        /// Gets the binary data of the record.
        /// </summary>
        public byte[] Data
        {
            get;
            private set;
        }

        /// <summary>
        /// Initialises a new <see cref="OabRecord"/> instance.
        /// </summary>
        /// <param name="data">
        /// The byte array containing the binary record.
        /// </param>
        /// <param name="propertyIds">
        /// The property identifiers of the record.
        /// </param>
        public OabRecord(byte[] data, uint[] propertyIds)
        {
            Data = data;
            this.propertyIds = propertyIds;
        }

        /// <summary>
        /// Reads a MAPI property from a record.
        /// </summary>
        /// <param name="offset">
        /// The offset in the array.
        /// </param>
        /// <param name="type">
        /// The expected MAPI property type.
        /// </param>
        /// <param name="id">
        /// The property identifier.
        /// </param>
        MapiProperty ReadProperty(
            ref uint offset,
            MapiPropertyDataType type,
            ushort id)
        {
            object? value;

            // The multivalued bit is cleared so each element is read as its base scalar type.
            MapiPropertyDataType propertyType =
                type & ~MapiPropertyDataType.Mv;

            if ((type & MapiPropertyDataType.Mv) != 0)
            {
                uint count = ReadInteger(ref offset);
                // Every value takes at least one byte, so a count larger than the remaining bytes
                // cannot be valid. Checking this first stops a corrupt count from allocating a
                // huge array.
                if (count > int.MaxValue ||
                    count > Data.Length - (long)offset)
                {
                    throw new InvalidDataException();
                }
                object?[] values = new object?[count];
                value = values;
                for (uint i = 0; i < count; ++i)
                {
                    values[i] = ReadScalarValue(ref offset, propertyType);
                }
            }
            else
            {
                value = ReadScalarValue(ref offset, propertyType);
            }
            return new MapiProperty(id, type, value);
        }

        /// <summary>
        /// Reads a variable length integer from a record.
        /// </summary>
        /// <param name="offset">
        /// The offset in the array.
        /// </param>
        uint ReadInteger(ref uint offset)
        {
            if (offset >= Data.Length)
            {
                throw new InvalidDataException();
            }
            byte flag = Data[offset++];
            if (flag < 128)
            {
                return flag;
            }
            // Flags 129 to 132 give the number of little-endian bytes that follow; 130 followed by
            // 0x34 0x12 yields 0x1234. Each check ensures the last byte needed lies inside Data;
            // any other flag of 128 or more, or too few bytes, throws.
            if (flag == 129 &&
                offset < Data.Length)
            {
                return Data[offset++];
            }
            if (flag == 130 &&
                offset + 1 < Data.Length)
            {
                return Data[offset++] | (uint)Data[offset++] << 8;
            }
            if (flag == 131 &&
                offset + 2 < Data.Length)
            {
                return (uint)(Data[offset++] |
                        Data[offset++] << 8) |
                    (uint)Data[offset++] << 16;
            }
            if (flag == 132 &&
                offset + 3 < Data.Length)
            {
                return (uint)(Data[offset++] |
                        Data[offset++] << 8 |
                        Data[offset++] << 16) |
                    (uint)Data[offset++] << 24;
            }
            throw new InvalidDataException();
        }

        /// <summary>
        /// Reads a scalar value from the record.
        /// </summary>
        /// <param name="offset">
        /// The offset in the array.
        /// </param>
        /// <param name="propertyType">
        /// The expected MAPI property type.
        /// </param>
        object? ReadScalarValue(ref uint offset, MapiPropertyDataType propertyType)
        {
            switch (propertyType)
            {
                case MapiPropertyDataType.Long:
                    return ReadInteger(ref offset);
                case MapiPropertyDataType.Boolean:
                    if (offset >= Data.Length)
                    {
                        throw new InvalidDataException();
                    }
                    // Any nonzero byte counts as true.
                    return Data[offset++] > 0;
                case MapiPropertyDataType.AnsiString:
                case MapiPropertyDataType.UnicodeString:
                    uint length = 0;
                    // Text values end with a zero byte. Without one before the end of Data the
                    // value is rejected.
                    while (offset + length < Data.Length &&
                        Data[offset + length] != 0)
                    {
                        ++length;
                    }
                    if (offset + length >= Data.Length)
                    {
                        throw new InvalidDataException();
                    }
                    Encoding encoding = propertyType == MapiPropertyDataType.UnicodeString ?
                        Encoding.UTF8 : Encoding.ASCII;
                    string stringValue = encoding.GetString(
                        Data,
                        (int)offset,
                        (int)length);
                    // The extra 1 moves the offset past the zero terminator.
                    offset += length + 1;
                    return stringValue;
                case MapiPropertyDataType.Binary:
                    uint binaryLength = ReadInteger(ref offset);
                    // Comparing as long keeps offset plus length from wrapping around in uint
                    // arithmetic.
                    if (binaryLength > Data.Length - (long)offset)
                    {
                        throw new InvalidDataException();
                    }
                    byte[] binaryValue = new byte[binaryLength];
                    BlockCopy(Data, (int)offset, binaryValue, 0, (int)binaryLength);
                    offset += binaryLength;
                    return binaryValue;
            }
            // Property types other than integer, boolean, text and binary cannot be decoded and
            // make the record invalid.
            throw new InvalidDataException();
        }

        /// <summary>
        /// Gets an enumerable collection of MAPI properties in the record.
        /// </summary>
        public IEnumerable<MapiProperty> Properties
        {
            get
            {
                // The presence bitmap holds one bit per property id, rounded up to whole bytes: 10
                // ids need (10 + 7) / 8 = 2 bytes. If Data is shorter than that, BlockCopy throws.
                byte[] bitStream =
                    new byte[(propertyIds.Length + 8 - 1) / 8];
                BlockCopy(Data, 0, bitStream, 0, bitStream.Length);
                BitArray recordPresence = new BitArray(bitStream);
                int properyNr = 0;
                // Property values start right after the bitmap and are read in the order of
                // propertyIds.
                uint offset = (uint)bitStream.Length;
                foreach (uint columnId in propertyIds)
                {
                    // BitArray numbers bits from the least significant bit of each byte, but the
                    // bitmap is read most significant bit first, so property n maps to bit 7 - n %
                    // 8 of byte n / 8. For n = 0 the index is 7; for n = 9 it is 9 + 7 - 2 = 14,
                    // which is bit 6 of byte 1.
                    if (recordPresence[properyNr +
                        8 - 1 - 2 * (properyNr % 8)])
                    {
                        // Each column id packs the property type in its low 16 bits and the
                        // identifier in its high 16 bits. This is an iterator, so malformed data
                        // throws only while the caller enumerates.
                        yield return ReadProperty(
                            ref offset,
                            (MapiPropertyDataType)(ushort)columnId,
                            (ushort)(columnId >> 16));
                    }
                    ++properyNr;
                }
            }
        }
    }
}
