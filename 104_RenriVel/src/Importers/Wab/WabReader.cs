/*
 * Reads a Windows Address Book file through a BinaryReader. ReadHeader must run first to load the
 * table that maps record ids to file offsets. After that, ReadRecord seeks to a record and yields
 * its MAPI properties. Every count and size read from the file goes through EnsureAvailable before
 * use, so an oversized length raises InvalidDataException instead of allocating or reading past
 * the end.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using RenriVel.Importers.Mapi;

namespace RenriVel.Importers.Wab
{
    internal class WabReader : IDisposable
    {
        private BinaryReader inputReader;
        /// <summary>
        /// Maps each record id to an absolute byte offset; null until ReadHeader runs.
        /// </summary>
        private Dictionary<uint, uint> recordOffsets;

        public WabReader(Stream inputStream)
        {
            this.inputReader = new BinaryReader(inputStream);
        }

        public void Dispose()
        {
            this.inputReader.Close();
        }

        public void ReadHeader()
        {
            // The first four bytes must equal this signature, or the file is rejected.
            if (inputReader.ReadUInt32() != 0x8DCBCB9C)
            {
                throw new InvalidDataException();
            }

            // Unknown fields - varying values
            inputReader.ReadUInt32();
            inputReader.ReadUInt32();
            inputReader.ReadUInt32();
            inputReader.ReadUInt32();
            inputReader.ReadUInt32();
            inputReader.ReadUInt32();
            inputReader.ReadUInt32();

            // After the signature and seven skipped values, the table offset and record count sit
            // at bytes 32 and 36.
            uint tableOffset = inputReader.ReadUInt32();
            uint recordCount = inputReader.ReadUInt32();

            inputReader.BaseStream.Seek(tableOffset, SeekOrigin.Begin);

            // Each table entry is eight bytes (id, offset), so 500 records need 4000 bytes left
            // after the seek.
            EnsureAvailable((long)recordCount * 8);

            recordOffsets = new Dictionary<uint, uint>((int)recordCount);

            for (int i = 0; i < recordCount; i++)
            {
                uint recordId = inputReader.ReadUInt32();
                uint recordOffset = inputReader.ReadUInt32();

                // A repeated id keeps the later offset.
                recordOffsets[recordId] = recordOffset;
            }
        }

        public IEnumerable<uint> RecordIds
        {
            get { return recordOffsets.Keys; }
        }

        /// <summary>
        /// This is an iterator: nothing is read until enumeration starts. It seeks the shared
        /// stream, so reading another record in between moves the position under it.
        /// </summary>
        public IEnumerable<MapiProperty> ReadRecord(uint id)
        {
            uint recordOffset = recordOffsets[id];

            inputReader.BaseStream.Seek(recordOffset, SeekOrigin.Begin);

            uint recordParentId = inputReader.ReadUInt32();

            // A record with a zero parent id yields no properties.
            if (recordParentId == 0)
            {
                yield break;
            }

            inputReader.ReadUInt32();
            uint recordId = inputReader.ReadUInt32();

            if (recordId != id)
            {
                throw new InvalidDataException();
            }

            // Property count. After the four skipped values, the tags follow as one array, and
            // then each value is preceded by its tag again, which must match.
            uint recordProperties = inputReader.ReadUInt32();
            inputReader.ReadUInt32();
            inputReader.ReadUInt32();
            inputReader.ReadUInt32();
            inputReader.ReadUInt32();

            // Each property needs at least eight bytes: four for its entry in the tag array and
            // four for the repeated tag.
            EnsureAvailable((long)recordProperties * 8);

            var propertyIds = new uint[recordProperties];

            for (uint i = 0; i < recordProperties; i++)
            {
                propertyIds[i] = inputReader.ReadUInt32();
            }

            for (uint i = 0; i < recordProperties; i++)
            {
                var recordPropertyId = inputReader.ReadUInt32();

                if (recordPropertyId != propertyIds[i])
                {
                    throw new InvalidDataException();
                }

                // The low 16 bits of the tag give the type and the high 16 bits give the property
                // id; 0x12340003 gives type 0x0003 and id 0x1234.
                yield return ReadProperty(
                    (MapiPropertyDataType)(ushort)(propertyIds[i] & 0x0000ffff),
                    (ushort)(propertyIds[i] >> 16));
            }
        }

        private MapiProperty ReadProperty(MapiPropertyDataType type, ushort id)
        {
            // Element type with the multi-value flag removed; the returned property keeps the full
            // type.
            MapiPropertyDataType propertyType = type & ~MapiPropertyDataType.MultiValueFlag;
            object value;
            if (((int)type & (int)MapiPropertyDataType.MultiValueFlag) != 0)
            {
                // A multi-value holds a count and a skipped value, then count elements. Each
                // element has its own four-byte size prefix, so each needs at least four bytes.
                uint count = inputReader.ReadUInt32();
                inputReader.ReadUInt32();
                EnsureAvailable((long)count * 4);
                value = new object[count];
                for (uint i = 0; i < count; i++)
                {
                    ((object[])value)[i] = ReadScalarValue(propertyType);
                }
            }
            else
            {
                value = ReadScalarValue(propertyType);
            }

            return new MapiProperty(type, id, value);
        }

        private object ReadScalarValue(MapiPropertyDataType propertyType)
        {
            // Every value starts with a size; fixed-width types ignore it and read their own
            // width.
            int size = inputReader.ReadInt32();
            byte[] tmpBuffer;

            switch (propertyType)
            {
                case MapiPropertyDataType.PtInt16:
                    return inputReader.ReadUInt16();
                case MapiPropertyDataType.PtInt32:
                    return inputReader.ReadUInt32();
                case MapiPropertyDataType.PtFloat:
                    return inputReader.ReadSingle();
                case MapiPropertyDataType.PtDouble:
                    return inputReader.ReadDouble();
                case MapiPropertyDataType.PtError:
                    return inputReader.ReadUInt32();
                case MapiPropertyDataType.PtBoolean:
                    // A boolean of size 1 or 4 is decoded; any other size falls through to raw
                    // bytes.
                    if (size == 0x01) return inputReader.ReadBoolean();
                    if (size == 0x04) return (uint)inputReader.ReadInt32() != 0;
                    break;
                case MapiPropertyDataType.PtInt64:
                    return inputReader.ReadUInt64();
                case MapiPropertyDataType.PtString8:
                    EnsureAvailable(size);
                    tmpBuffer = new byte[size];
                    inputReader.Read(tmpBuffer, 0, size);
                    // The size includes the terminator, which is 1 byte here and 2 for Unicode. A
                    // Unicode size of 6 therefore decodes 4 bytes, which is two characters.
                    return Encoding.Default.GetString(tmpBuffer, 0, size - 1); // trim \0 at the end
                case MapiPropertyDataType.PtUnicodeString:
                    EnsureAvailable(size);
                    tmpBuffer = new byte[size];
                    inputReader.Read(tmpBuffer, 0, size);
                    return Encoding.Unicode.GetString(tmpBuffer, 0, size - 2); // trim \0 at the end
                case MapiPropertyDataType.PtTime:
                    // Stored as a FILETIME and returned as UTC.
                    return DateTime.FromFileTimeUtc(inputReader.ReadInt64());
            }

            // Types not handled above are returned as their raw bytes.
            EnsureAvailable(size);
            tmpBuffer = new byte[size];
            inputReader.Read(tmpBuffer, 0, size);
            return tmpBuffer;
        }

        private void EnsureAvailable(long byteCount)
        {
            Stream stream = inputReader.BaseStream;
            // Rejects negative counts and counts larger than the remaining bytes: with length 100
            // and position 90, a request for 16 throws.
            if (byteCount < 0 || byteCount > stream.Length - stream.Position)
            {
                throw new InvalidDataException();
            }
        }
    }
}
