/*
 * Parses a WAB file through one BinaryReader. ReadHeader checks the signature and loads a map from
 * record ID to file offset, and it must run before RecordIds or ReadRecord are used. ReadRecord
 * seeks to a record and lazily yields its MAPI properties, each decoded by ReadProperty and
 * ReadScalarValue. EnsureAvailable checks every count or size that is used to allocate an array
 * against the bytes left in the stream.
 */
namespace RenriVel.Import.Wab;

using RenriVel.Mapi.Base;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

internal class WabReader : IDisposable
{
	private readonly BinaryReader inputReader;

	private Dictionary<uint, uint> recordOffsets;

	public WabReader (Stream inputStream)
	{
		inputReader = new BinaryReader (inputStream);
	}

	public void Dispose ()
	{
		inputReader.Close ();
	}

	public void ReadHeader ()
	{
		if (inputReader.ReadUInt32 () != 0x8DCBCB9C) {
			throw new InvalidDataException ();
		}
		// Seven header fields are skipped; the next two give the map's offset and its entry count.
		inputReader.ReadUInt32 ();
		inputReader.ReadUInt32 ();
		inputReader.ReadUInt32 ();
		inputReader.ReadUInt32 ();
		inputReader.ReadUInt32 ();
		inputReader.ReadUInt32 ();
		inputReader.ReadUInt32 ();
		uint mapOffset = inputReader.ReadUInt32 ();
		uint mapRecords = inputReader.ReadUInt32 ();

		inputReader.BaseStream.Seek (mapOffset, SeekOrigin.Begin);
		// Each map entry is an ID followed by an offset, 8 bytes in all.
		EnsureAvailable ((long)mapRecords * 8);
		recordOffsets = new Dictionary<uint, uint> ((int)mapRecords);
		for (int i = 0; i < mapRecords; i++) {
			// The key is read before the value, and indexer assignment makes a duplicate ID keep
			// its last offset instead of throwing.
			recordOffsets[inputReader.ReadUInt32 ()] = inputReader.ReadUInt32 ();
		}
	}

	public IEnumerable<uint> RecordIds => recordOffsets.Keys;

	/// <summary>
	/// Nothing is read until enumeration starts. Because the stream is shared, one record must be
	/// fully enumerated before another read seeks elsewhere.
	/// </summary>
	public IEnumerable<MapiProperty> ReadRecord (uint id)
	{
		uint offset = recordOffsets[id];
		inputReader.BaseStream.Seek (offset, SeekOrigin.Begin);

		// A zero first field marks an empty record, which yields no properties.
		if (inputReader.ReadUInt32 () == 0) {
			yield break;
		}
		inputReader.ReadUInt32 (); // Size, discarded
		if (inputReader.ReadUInt32 () != id) {
			throw new InvalidDataException ();
		}
		uint propertyCount = inputReader.ReadUInt32 ();
		inputReader.ReadUInt32 (); // Always 0
		inputReader.ReadUInt32 (); // Offset to workspace
		inputReader.ReadUInt32 (); // Always 0
		inputReader.ReadUInt32 (); // Always 0

		// Now comes a directory of attribute IDs (ordered ascending)
		EnsureAvailable ((long)propertyCount * 4);
		uint[] propertyIdList = new uint[propertyCount];
		for (uint i = 0; i < propertyCount; i++) {
			propertyIdList[i] = inputReader.ReadUInt32 ();
		}

		// Now the actual property values
		for (int i = 0; i < propertyCount; i++) {
			// Each value repeats its tag from the directory, and a mismatch rejects the record.
			if (inputReader.ReadUInt32 () != propertyIdList[i])
				throw new InvalidDataException ();
			// Tag 0x12340003 splits into type 0x0003 (low 16 bits) and ID 0x1234 (high 16 bits).
			yield return ReadProperty ((MapiPropertyDataType)(ushort)(propertyIdList[i] & 0xFFFF), (ushort)(propertyIdList[i] >> 16));
		}
	}

	private MapiProperty ReadProperty (MapiPropertyDataType type, ushort id)
	{
		object value;
		// The multi-value flag is stripped so that each element is read with its scalar type,
		// while the property keeps the full type.
		MapiPropertyDataType realType = type & ~MapiPropertyDataType.Mv;

		if (type.HasFlag (MapiPropertyDataType.Mv)) {
			uint numValues = inputReader.ReadUInt32 ();
			inputReader.ReadUInt32 (); // Always 0

			object[] values;
			// Each element takes at least its 4-byte size prefix.
			EnsureAvailable ((long)numValues * 4);
			value = values = new object[numValues];
			for (uint i = 0; i < numValues; i++) {
				values[i] = ReadScalarValue (realType);
			}
		} else {
			value = ReadScalarValue (realType);
		}

		return new MapiProperty (id, type, value);
	}

	private object ReadScalarValue (MapiPropertyDataType propertyType)
	{
		// Fixed-width types ignore this size, while Boolean, strings and the raw fallback rely on
		// it.
		int size = inputReader.ReadInt32 ();

		switch (propertyType) {
		case MapiPropertyDataType.Short:
			return inputReader.ReadUInt16 ();
		case MapiPropertyDataType.Long:
			return inputReader.ReadUInt32 ();
		case MapiPropertyDataType.Float:
			return inputReader.ReadSingle ();
		case MapiPropertyDataType.Double:
			return inputReader.ReadDouble ();
		case MapiPropertyDataType.Error:
			return inputReader.ReadUInt32 ();
		case MapiPropertyDataType.Boolean:
			if (size == 1) {
				return inputReader.ReadBoolean ();
			} else if (size == 4) {
				return inputReader.ReadUInt32 () != 0;
			}
			// A Boolean of any other size falls through to the raw-bytes path.
			break;
		case MapiPropertyDataType.LongLong:
			return inputReader.ReadUInt64 ();
		case MapiPropertyDataType.AnsiString: {
			EnsureAvailable (size);
			byte[] bytes = new byte[size];
			inputReader.Read (bytes, 0, size);
			// The stated size includes a one-byte terminator, which is dropped.
			return Encoding.GetEncoding (0).GetString (bytes, 0, size - 1);
		}
		case MapiPropertyDataType.UnicodeString: {
			EnsureAvailable (size);
			byte[] bytes = new byte[size];
			inputReader.Read (bytes, 0, size);
			// The two-byte terminator is dropped.
			return Encoding.Unicode.GetString (bytes, 0, size - 2);
		}
		case MapiPropertyDataType.SystemTime:
			return DateTime.FromFileTimeUtc (inputReader.ReadInt64 ());
		}

		// Types not listed are returned as raw bytes of the stated size.
		EnsureAvailable (size);
		byte[] result = new byte[size];
		inputReader.Read (result, 0, size);
		return result;
	}

	private void EnsureAvailable (long byteCount)
	{
		Stream stream = inputReader.BaseStream;
		// Math.Max stops a position past the end from producing a negative allowance.
		if (byteCount < 0 || byteCount > Math.Max (0, stream.Length - stream.Position)) {
			throw new InvalidDataException ();
		}
	}
}
