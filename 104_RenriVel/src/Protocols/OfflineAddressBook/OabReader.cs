/*
 * Reads an offline address book from a stream strictly in sequence. ReadHeader must run first: it
 * checks the leading value, stores the record count, and loads two property tables, one for the
 * header record and one for data records. Each table entry is a 32-bit tag, holding the data type
 * in its low 16 bits and the property id in its high 16, followed by a flags word. Every record,
 * header included, is a lazy iterator that reads a size word, a presence bitmap and then the
 * present properties. The stream moves to the next record only when a record's enumeration ends or
 * is disposed, so records must be consumed in order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using RenriVel.Importers.Mapi;

namespace RenriVel.Protocols.OfflineAddressBook
{
    internal class OabReader : IDisposable
    {
        private readonly BinaryReader inputReader;

        private uint serialNumber;
        private uint totalRecords;

        // OAB header properties
        private uint[] headerPropertyIds;
        private uint[] headerPropertyFlags;

        // OAB properties
        private uint[] oabPropertyIds;
        private uint[] oabPropertyFlags;

        public OabReader(Stream inputStream)
        {
            inputReader = new BinaryReader(inputStream);
        }

        #region Implementation of IDisposable

        /// <summary>
        /// Closing the BinaryReader also closes the stream passed to the constructor.
        /// </summary>
        public void Dispose()
        {
            inputReader.Close();
        }

        #endregion

        /// <summary>
        /// Stays zero until ReadHeader has run.
        /// </summary>
        public uint TotalRecords
        {
            get { return totalRecords; }
        }

        public IEnumerable<MapiProperty> ReadHeader()
        {
            if (inputReader.ReadUInt32() != 0x20)
                throw new InvalidDataException();

            serialNumber = inputReader.ReadUInt32();
            totalRecords = inputReader.ReadUInt32();

            inputReader.ReadUInt32(); // Unknown

            var headerPropertyCount = inputReader.ReadUInt32();

            // Each table entry takes 8 bytes, so a count above the remaining bytes divided by 8 is
            // rejected before the arrays are allocated; with 100 bytes left, at most 12 entries
            // pass.
            if (headerPropertyCount > RemainingBytes() / 8)
                throw new InvalidDataException();

            headerPropertyIds = new uint[headerPropertyCount];
            headerPropertyFlags = new uint[headerPropertyCount];

            for (var i = 0; i < headerPropertyCount; i++)
            {
                headerPropertyIds[i] = inputReader.ReadUInt32();
                headerPropertyFlags[i] = inputReader.ReadUInt32();
            }

            var oabPropertyCount = inputReader.ReadUInt32();

            if (oabPropertyCount > RemainingBytes() / 8)
                throw new InvalidDataException();

            oabPropertyIds = new uint[oabPropertyCount];
            oabPropertyFlags = new uint[oabPropertyCount];

            for (var i = 0; i < oabPropertyCount; i++)
            {
                oabPropertyIds[i] = inputReader.ReadUInt32();
                oabPropertyFlags[i] = inputReader.ReadUInt32();
            }

            // The header record is returned lazily; its properties are read only when the caller
            // enumerates it.
            return ReadRecord(true);
        }

        private MapiProperty ReadProperty(MapiPropertyDataType type, ushort id)
        {
            // Bit 0x1000 marks a multi-valued type, and clearing it gives the element type, so
            // 0x1003 becomes 0x0003.
            MapiPropertyDataType scalarType = (MapiPropertyDataType)((ushort)type & 0xEFFF);

            object propertyValue;

            if (((ushort)type & 0x1000) != 0)
            {
                // Array
                uint arrayCount = ReadInteger();

                // Every element consumes at least one byte, so more elements than remaining bytes
                // cannot be valid; the int.MaxValue test keeps the count usable as an array size.
                if (arrayCount > int.MaxValue || arrayCount > RemainingBytes())
                    throw new InvalidDataException();

                object[] arrayItems = new object[arrayCount];
                propertyValue = arrayItems;

                for (uint i = 0; i < arrayCount; i++)
                {
                    arrayItems[i] = ReadScalarValue(scalarType);
                }
            }
            else
            {
                propertyValue = ReadScalarValue(scalarType);
            }

            return new MapiProperty(type, id, propertyValue);
        }

        private long RemainingBytes()
        {
            return inputReader.BaseStream.Length - inputReader.BaseStream.Position;
        }

        /// <summary>
        /// Compact unsigned integer: a first byte below 0x80 is the value itself, while 0x81 to
        /// 0x84 give the number of little-endian bytes that follow. Example: 0x82 0x34 0x12 yields
        /// 0x34 + (0x12 &lt;&lt; 8) = 4660. Any other first byte, such as 0x80 or 0x85, is
        /// rejected.
        /// </summary>
        private uint ReadInteger()
        {
            byte nextByte = inputReader.ReadByte();

            if (nextByte < 0x80)
                return nextByte;

            if (nextByte == 0x81)
                return inputReader.ReadByte();

            if (nextByte == 0x82)
                return inputReader.ReadByte() +
                    ((uint)inputReader.ReadByte() << 8);

            if (nextByte == 0x83)
                return inputReader.ReadByte() +
                    ((uint)inputReader.ReadByte() << 8) +
                    ((uint)inputReader.ReadByte() << 16);

            if (nextByte == 0x84)
                return inputReader.ReadByte() + ((uint)inputReader.ReadByte() << 8) +
                    + ((uint)inputReader.ReadByte() << 16) + ((uint)inputReader.ReadByte() << 24);

            throw new InvalidDataException();
        }

        private object ReadScalarValue(MapiPropertyDataType propertyType)
        {
            switch (propertyType)
            {
                case MapiPropertyDataType.Long:
                    return ReadInteger();
                case MapiPropertyDataType.Boolean:
                    return inputReader.ReadByte() > 0;
                case MapiPropertyDataType.AnsiString:
                // Strings run up to a zero byte, which is consumed but not kept, and BinaryReader
                // throws if the stream ends first. Unicode strings are decoded as UTF-8 and ANSI
                // ones as ASCII.
                case MapiPropertyDataType.UnicodeString:
                    {
                        var memoryStream = new MemoryStream();
                        byte b;
                        while ((b = inputReader.ReadByte()) != 0)
                            memoryStream.WriteByte(b);

                        Encoding encoding = propertyType == MapiPropertyDataType.UnicodeString ? Encoding.UTF8 : Encoding.ASCII;

                        return encoding.GetString(memoryStream.ToArray());
                    }
                case MapiPropertyDataType.Binary:
                    {
                        // Binary values carry a compact-integer length, which is checked against
                        // the remaining bytes before reading.
                        uint length = ReadInteger();

                        if (length > RemainingBytes())
                            throw new InvalidDataException();

                        return inputReader.ReadBytes((int) length);
                    }
                default:
                    throw new InvalidDataException();
            }
        }

        private IEnumerable<MapiProperty> ReadRecord(bool headerRecord)
        {
            // This is the position of the record's size word; the size is measured from here, so
            // it includes those four bytes.
            long oldOffset = inputReader.BaseStream.Position;

            // If reading fails before the size word is read, this stays 0 and the finally block
            // returns the stream to the record's start.
            uint relativeOffset = 0;

            try
            {
                uint[] currentPropertyIds = headerRecord ? headerPropertyIds : oabPropertyIds;

                relativeOffset = inputReader.ReadUInt32();
                // One presence bit per property, rounded up to whole bytes, so 10 properties need
                // 2 bytes.
                var bitArray = new BitArray(inputReader.ReadBytes((currentPropertyIds.Length + 7) / 8));

                for (int i = 0, bitCounter = 0; i < currentPropertyIds.Length; i++, bitCounter++)
                {
                    uint propertyId = currentPropertyIds[i];

                    // BitArray numbers bits from the least significant bit of each byte, while the
                    // bitmap lists properties from the most significant bit. The index therefore
                    // maps property 0 to bit 7, 1 to bit 6, 7 to bit 0 and 8 to bit 15.
                    if (bitArray[bitCounter + 7 - 2 * (bitCounter % 8)])
                    {
                        yield return ReadProperty(
                            (MapiPropertyDataType)(propertyId & 0xFFFF),
                            (ushort)(propertyId >> 16));
                    }
                }
            }
            finally
            {
                // We must do this here to guarantee position of next record.
                inputReader.BaseStream.Position = oldOffset + (int) relativeOffset;
            }
        }
        
        public IEnumerable<MapiProperty> ReadRecord()
        {
            return ReadRecord(false);
        }

        public IEnumerable<IEnumerable<MapiProperty>> ReadAllRecords()
        {
            // Each yielded record is a lazy iterator that starts at the current stream position,
            // so it must be enumerated or disposed before the next is taken. A record that is
            // never enumerated leaves the stream where it was.
            for (var i = 0; i < TotalRecords; i++)
            {
                yield return ReadRecord();
            }
        }
    }
}
