/*
 * Parses an offline address book stream: a fixed header, two property tables, a header record and
 * then a sequence of records holding properties in a compact binary form. ReadHeader must be
 * called first, because it fills the property tables that every later record read relies on, and
 * it returns the header record. Records are lazy iterators that read from the shared stream only
 * when enumerated and reposition it to the next record when they finish, so they must be
 * enumerated in order. Counts are checked against the remaining stream bytes and binary lengths
 * are clamped to them; malformed data raises InvalidDataException.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using RenriVel.Importers.Mapi;
using System.Text;

namespace RenriVel.Protocols.OfflineAddressBook
{
    internal class OabReader : IDisposable
    {
        private BinaryReader inputReader;

        private uint serialNumber;
        private uint totalRecords;
        /// <summary>
        /// Filled by ReadHeader. Each id packs a property type in its low 16 bits and a property id
        /// in its high 16 bits.
        /// </summary>
        private uint[] headerPropertyIds;
        private uint[] headerPropertyFlags;
        /// <summary>
        /// Same layout as the header tables, used for every record after the header record.
        /// </summary>
        private uint[] oabPropertyIds;
        private uint[] oabPropertyFlags;

        public OabReader(Stream inputStream)
        {
            this.inputReader = new BinaryReader(inputStream);
        }

        public void Dispose()
        {
            // Closing the BinaryReader also closes the stream passed to the constructor.
            this.inputReader.Close();
        }

        public uint SerialNumber
        {
            get { return this.serialNumber; }
        }

        public uint TotalRecords
        {
            get { return this.totalRecords; }
        }

        public IEnumerable<MapiProperty> ReadHeader()
        {
            // The first value must be 0x20, or the stream is rejected.
            if (this.inputReader.ReadUInt32() != 0x00000020)
                throw new InvalidDataException();

            this.serialNumber = this.inputReader.ReadUInt32();
            this.totalRecords = this.inputReader.ReadUInt32();
            this.inputReader.ReadUInt32();

            var headerPropertyCount = this.inputReader.ReadUInt32();
            // Each table entry is two 4-byte values, so a count larger than the remaining bytes
            // divided by 8 cannot fit and is rejected before allocating; for example, 100 bytes
            // left allows at most 12 entries.
            if (headerPropertyCount > this.GetRemainingLength() / 8)
                throw new InvalidDataException();

            this.headerPropertyIds =   new uint[headerPropertyCount];
            this.headerPropertyFlags = new uint[headerPropertyCount];

            for (var i = 0; i < headerPropertyCount; i++)
            {
                this.headerPropertyIds[i] =    this.inputReader.ReadUInt32();
                this.headerPropertyFlags[i] =  this.inputReader.ReadUInt32();
            }

            var oabPropertyCount = this.inputReader.ReadUInt32();
            if (oabPropertyCount > this.GetRemainingLength() / 8)
                throw new InvalidDataException();

            this.oabPropertyIds =   new uint[oabPropertyCount];
            this.oabPropertyFlags = new uint[oabPropertyCount];

            for (var i = 0; i < oabPropertyCount; i++)
            {
                this.oabPropertyIds[i] =    this.inputReader.ReadUInt32();
                this.oabPropertyFlags[i] =  this.inputReader.ReadUInt32();
            }

            // ReadRecord is an iterator, so the header record is read only when the caller
            // enumerates this result. That must happen before ReadRecord or ReadAllRecords;
            // otherwise they would start at the header record's position.
            return this.ReadRecord(true);
        }

        private MapiProperty ReadProperty(MapiPropertyDataType type, ushort id)
        {
            const MapiPropertyDataType multiValueFlag = MapiPropertyDataType.Mv;
            object value;

            // Mv marks a multi-valued property; stripping it gives the type of each element.
            MapiPropertyDataType scalarType = type & ~multiValueFlag;

            if ((type & multiValueFlag) != 0)
            {
                uint count = this.ReadInteger();
                // Every scalar consumes at least one byte, so a count above the remaining length
                // cannot be valid; the int.MaxValue check keeps the array size representable.
                if (count > int.MaxValue || count > this.GetRemainingLength())
                    throw new InvalidDataException();

                object[] values = new object[(int)count];
                for (uint i = 0; i < count; i++)
                    values[i] = this.ReadScalarValue(scalarType);

                value = values;
            }
            else
                value = this.ReadScalarValue(scalarType);

            return new MapiProperty(type, id, value);
        }

        /// <summary>
        /// Clamped at zero because the record iterator can set the position past the end of the
        /// stream. Both Length and Position require a seekable stream.
        /// </summary>
        private long GetRemainingLength()
        {
            Stream stream = this.inputReader.BaseStream;
            return Math.Max(0L, stream.Length - stream.Position);
        }

        /// <summary>
        /// Variable-length unsigned integer. A lead byte below 0x80 is the value itself, and 0x81
        /// to 0x84 are followed by one to four little-endian bytes; for example, 0x82 0x34 0x12
        /// gives 0x1234. Any other lead byte is rejected.
        /// </summary>
        private uint ReadInteger()
        {
            byte firstByte = this.inputReader.ReadByte();
            
            if (firstByte < 0x80)
                return firstByte;

            if (firstByte == 0x81)
                return this.inputReader.ReadByte();

            if (firstByte == 0x82)
                return this.inputReader.ReadByte() + ((uint)this.inputReader.ReadByte() << 8);

            if (firstByte == 0x83)
                return this.inputReader.ReadByte() + ((uint)this.inputReader.ReadByte() << 8) +
                    ((uint)this.inputReader.ReadByte() << 16);

            if (firstByte == 0x84)
                return this.inputReader.ReadByte() + ((uint)this.inputReader.ReadByte() << 8) +
                    ((uint)this.inputReader.ReadByte() << 16) + ((uint)this.inputReader.ReadByte() << 24);
            
            throw new InvalidDataException();
        }

        private object ReadScalarValue(MapiPropertyDataType propertyType)
        {
            switch (propertyType)
            {
                case MapiPropertyDataType.Long:
                    return this.ReadInteger();

                case MapiPropertyDataType.Boolean:
                    // Any nonzero byte is true.
                    return this.inputReader.ReadByte() > 0;

                case MapiPropertyDataType.AnsiString:
                case MapiPropertyDataType.UnicodeString:

                    // Strings end at a zero byte, which is consumed but not included;
                    // UnicodeString bytes are decoded as UTF-8 and AnsiString bytes as ASCII.
                    byte chr;
                    var stream = new MemoryStream();
                    while ((chr = this.inputReader.ReadByte()) != 0)
                        stream.WriteByte(chr);

                    return (propertyType == MapiPropertyDataType.UnicodeString
                        ? Encoding.UTF8
                        : Encoding.ASCII)
                    .GetString(stream.ToArray());

                case MapiPropertyDataType.Binary:
                    uint length = this.ReadInteger();
                    long remaining = this.GetRemainingLength();
                    // A declared length beyond the stream end is cut to the remaining bytes rather
                    // than rejected.
                    if (length > remaining)
                        length = (uint)remaining;
                    return this.inputReader.ReadBytes((int)length);
            }

            throw new InvalidDataException();
        }

        private IEnumerable<MapiProperty> ReadRecord(bool headerRecord)
        {
            // Captured on the first MoveNext, not when ReadRecord is called, so each record starts
            // wherever the stream stands when its enumeration begins.
            long recordPosition = this.inputReader.BaseStream.Position;
            uint byteCount = 0;

            try
            {
                byteCount = this.inputReader.ReadUInt32();
                uint[] propertyIds = headerRecord ? this.headerPropertyIds : this.oabPropertyIds;
                // One presence bit per property, rounded up to whole bytes: 10 properties need 2
                // bytes.
                BitArray propertyFlags = new BitArray(this.inputReader.ReadBytes((propertyIds.Length + 7) / 8));

                for (var i = 0; i < propertyIds.Length;  ++i)
                {
                    uint id = propertyIds[i];

                    // BitArray numbers bits from the least significant bit of each byte, while
                    // this index reads each byte's bits from the most significant end. So i 0 maps
                    // to bit 7, and i 9 maps to bit 14, the second-highest bit of the second byte.
                    if (propertyFlags[i + 7 - 2 * (i % 8)])
                        yield return this.ReadProperty((MapiPropertyDataType)(id & 0xffff), (ushort)(id >> 16));
                }
            }
            finally
            {
                // Runs when enumeration completes or is ended early, jumping ahead by the stored
                // byte count so any unread properties are skipped. The count is measured from the
                // start of its own field; if reading it fails, byteCount is 0 and the position
                // returns to the record start.
                this.inputReader.BaseStream.Position = recordPosition + byteCount;
            }
        }

        public IEnumerable<MapiProperty> ReadRecord()
        {
            return this.ReadRecord(false);
        }

        public IEnumerable<IEnumerable<MapiProperty>> ReadAllRecords()
        {
            // Yields one lazy record per TotalRecords. Each must be enumerated, or its enumeration
            // ended, before the next is started; otherwise the next record begins at a stale
            // position.
            for (var i = 0; i < this.totalRecords; i++)
                yield return this.ReadRecord();
        }
    }
}
