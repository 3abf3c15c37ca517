/*
 * Reads the three named-property streams of a compound-file storage into tables of property-set
 * GUIDs, 8-byte entries and offset-keyed UTF-16 strings, then joins them into a map from property
 * ID to MapiPropertyName. The constructor does all parsing up front, so the lookup methods only
 * scan the finished map. Malformed string lengths or property-set indexes raise
 * InvalidDataException while the object is being built.
 */
namespace RenriVel.Import.Msg;

using System.Buffers;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.Text;
using RenriVel.Mail;
using RenriVel.Mapi.Base;
using OpenMcdf;

public class NameIdStorage
{
    private const string GuidStreamName = "__substg1.0_00020102";
    private const string EntryStreamName = "__substg1.0_00030102";
    private const string StringStreamName = "__substg1.0_00040102";

    private const int GuidSize = 16;
    private const int EntrySize = 8;
    private const int StringLengthSize = 4;

    private readonly Guid[] guidTable;
    private readonly Entry[] entryTable;
    private readonly IDictionary<long, string> stringTable;
    private readonly IDictionary<ushort, MapiPropertyName> nameTable;

    /// <summary>
    /// BuildNameTable reads all three loaded tables, so it must run after the three Load calls.
    /// </summary>
    public NameIdStorage(Storage storage)
    {
        this.guidTable = LoadGuids(storage.OpenStream(GuidStreamName));
        this.entryTable = LoadEntries(storage.OpenStream(EntryStreamName));
        this.stringTable = LoadStrings(storage.OpenStream(StringStreamName));
        this.nameTable = BuildNameTable();
    }

    public IDictionary<ushort, MapiPropertyName> Names => this.nameTable;

    /// <summary>
    /// Returns the first string-named entry whose name matches ordinal case-insensitively, or the
    /// default when none matches; a null propertySet matches names in any set.
    /// </summary>
    public MapiPropertyName? FindString(Guid? propertySet, string name)
    {
        return this.nameTable.Values.FirstOrDefault(nameEntry =>
            nameEntry.Kind == MapiPropertyNameKind.String
            && (!propertySet.HasValue || nameEntry.PropertySet == propertySet)
            && nameEntry.Value is string nameValue
            && nameValue.Equals(name, StringComparison.OrdinalIgnoreCase));
    }

    /// <summary>
    /// Same search as FindString but compares the numeric ID exactly against string-kind entries'
    /// counterparts.
    /// </summary>
    public MapiPropertyName? FindNumeric(Guid? propertySet, uint lid)
    {
        return this.nameTable.Values.FirstOrDefault(nameEntry =>
            nameEntry.Kind == MapiPropertyNameKind.Numeric
            && (!propertySet.HasValue || nameEntry.PropertySet == propertySet)
            && nameEntry.Value is uint entryValue
            && entryValue.Equals(lid));
    }

    private static Guid[] LoadGuids(CfbStream guidStream)
    {
        Span<byte> buffer = stackalloc byte[GuidSize];
        // Division rounds down, so trailing bytes shorter than a full GUID are ignored by both the
        // array size and the loop.
        Guid[] guidTable = new Guid[guidStream.Length / GuidSize];
        int index = 0;

        while (guidStream.Position <= guidStream.Length - GuidSize)
        {
            guidStream.ReadExactly(buffer);
            // The Guid(byte[]) constructor reads the first three GUID fields little-endian,
            // matching the stored layout.
            guidTable[index++] = new Guid(buffer.ToArray());
        }

        return guidTable;
    }

    private static Entry[] LoadEntries(CfbStream entryStream)
    {
        Span<byte> entryBuffer = stackalloc byte[EntrySize];
        List<Entry> entries = new List<Entry>((int)(entryStream.Length / EntrySize));

        while (entryStream.Position <= entryStream.Length - EntrySize)
        {
            entryStream.ReadExactly(entryBuffer);

            uint nameIdOrOffset = BinaryPrimitives.ReadUInt32LittleEndian(entryBuffer);
            uint attributes = BinaryPrimitives.ReadUInt32LittleEndian(entryBuffer[4..]);

            // Bit 0 selects the kind, bits 1–15 hold the GUID index and the high 16 bits hold the
            // property index; for attributes 0x0005000B this gives kind 1, GUID index 5 and
            // property index 5.
            MapiPropertyNameKind kind = (MapiPropertyNameKind)(attributes & 0x1);
            int guidIndex = (int)((attributes & 0xffff) >>> 1);
            int propertyIndex = (int)(attributes >>> 16);

            /* Skip the reserved index values. */
            guidIndex = guidIndex >= 3 ? guidIndex - 3 : -guidIndex;

            entries.Add(new Entry(nameIdOrOffset, propertyIndex, guidIndex, kind));
        }

        return entries.ToArray();
    }

    private static IDictionary<long, string> LoadStrings(CfbStream stringStream)
    {
        Dictionary<long, string> stringTable = new Dictionary<long, string>();

        Span<byte> lengthBuffer = new byte[StringLengthSize];

        while (stringStream.Position <= stringStream.Length - StringLengthSize)
        {
            // The string is keyed by the position of its length prefix, which is the offset
            // string-kind entries refer to.
            long offset = stringStream.Position;

            stringStream.ReadExactly(lengthBuffer);
            int stringLength = BinaryPrimitives.ReadInt32LittleEndian(lengthBuffer);

            if (stringLength < 0 || stringLength > stringStream.Length - stringStream.Position)
            {
                throw new InvalidDataException("String length in the named-property string stream is out of range.");
            }

            byte[] stringBuffer = ArrayPool<byte>.Shared.Rent(stringLength);

            try
            {
                Span<byte> stringSpan = stringBuffer.AsSpan(0, stringLength);

                stringStream.ReadExactly(stringSpan);
                string stringValue = Encoding.Unicode.GetString(stringSpan).TrimEnd('\0');

                stringTable.Add(offset, stringValue);
            }
            finally
            {
                ArrayPool<byte>.Shared.Return(stringBuffer);
            }

            // Each string is padded to a 4-byte boundary; a 6-byte string is followed by 2 skipped
            // bytes.
            if (stringLength % 4 != 0)
            {
                stringStream.Position += stringLength % 4;
            }
        }

        return stringTable;
    }

    private IDictionary<ushort, MapiPropertyName> BuildNameTable()
    {
        Dictionary<ushort, MapiPropertyName> nameTable = new Dictionary<ushort, MapiPropertyName>(this.entryTable.Length);

        foreach (var (nameIdOrOffset, propertyIndex, guidIndex, kind) in this.entryTable)
        {
            // Named properties are numbered from 0x8000, so property index 5 becomes ID 0x8005.
            ushort propertyId = (ushort)(0x8000 + propertyIndex);

            if (guidIndex >= this.guidTable.Length)
            {
                throw new InvalidDataException("Property-set index in the named-property entry stream is out of range.");
            }
            Guid propertySet = guidIndex >= 0 ? this.guidTable[guidIndex] : Guid.Empty;

            MapiPropertyName name = kind == MapiPropertyNameKind.String
                ? new MapiPropertyName(propertySet, this.stringTable[nameIdOrOffset])
                : new MapiPropertyName(propertySet, nameIdOrOffset);

            // A repeated property index makes Add throw rather than overwrite an earlier name.
            nameTable.Add(propertyId, name);
        }

        return nameTable;
    }

    private record Entry(
        uint NameIdOrStringOffset,
        int PropertyIndex,
        int GuidIndex,
        MapiPropertyNameKind Kind);
}
