/*
 * Parses one record at a given stream offset into a SortedDictionary of property values keyed by
 * property id. The record starts with a header, then a list of 32-bit tags, then each tag repeated
 * before its value. The high 16 bits of a tag give the id and the low 16 bits give the
 * PropertyType. Every length is checked against the stream size, and any mismatch raises
 * InvalidDataException.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using RenriVel.Utils;

namespace RenriVel.Importers.Wab
{
	internal class WABRecord : IEnumerable<KeyValuePair<UInt32, object>>
	{
		/// <summary>
		/// Mv is a flag bit, so clearing it gives the type of a single value. For example, 0x101F
		/// &amp; ~0x1000 = UnicodeString.
		/// </summary>
		[ Flags ]
		public enum PropertyType : int
		{
			Unspecified = 0,
			Null = 1,
			Short = 2,
			Long = 3,
			Float = 4,
			Double = 5,
			Currency = 6,
			ApplicationTime = 7,
			Error = 0xA,
			Boolean = 0xB,
			Object = 0xD,
			LongLong = 0x14,
			AnsiString = 0x1E,
			UnicodeString = 0x1F,
			SystemTime = 0x40,
			Clsid = 0x48,
			Binary = 0x102,

			Mv = 0x1000,

			MvShort = Short|Mv,
			MvLong = Long|Mv,
			MvFloat = Float|Mv,
			MvDouble = Double|Mv,
			MvCurrency = Currency|Mv,
			MvApplicationTime = ApplicationTime|Mv,
			MvLongLong = LongLong|Mv,
			MvAnsiString = AnsiString|Mv,
			MvUnicodeString = UnicodeString|Mv,
			MvSystemTime = SystemTime|Mv,
			MvClsid = Clsid|Mv,
			MvBinary = Binary|Mv
		}

		#region Constructors and Destructors

		/// <summary>
		/// Reads a 4-byte length and then the value. Fixed-size types ignore the length when
		/// reading, but the finally check then requires the read to have used exactly that many
		/// bytes.
		/// </summary>
		private object ReadPropertyValue(PropertyType type, BinaryReader reader)
		{
			int length = reader.ReadInt32();
			long offset = reader.BaseStream.Seek(0, SeekOrigin.Current);
			if (length < 0 || length > reader.BaseStream.Length - offset)
				throw new InvalidDataException();
			object value;
			try
			{
				switch (type)
				{
					case PropertyType.Short:
						value = reader.ReadInt16();
						break;
					case PropertyType.Long:
						value = reader.ReadInt32();
						break;
					case PropertyType.Float:
						value = reader.ReadSingle();
						break;
					case PropertyType.Double:
						value = reader.ReadDouble();
						break;
					case PropertyType.Error:
						value = reader.ReadUInt32();
						break;
					case PropertyType.Boolean:
						// A boolean of length 1 or 4 becomes a bool. Any other length falls
						// through to default and is returned as raw bytes.
						if (length == 1) 
							value = reader.ReadBoolean();
						else if (length == 4)
						{
							value = (reader.ReadUInt32() != 0);
						}
						else
						{
							goto default;
						}
						break;
					case PropertyType.LongLong:
						value = reader.ReadInt64();
						break;
					case PropertyType.AnsiString:
					{
						byte[] rawValue = new Byte[length];
						reader.Read(rawValue, 0, length);
						// The last byte of the length is dropped for ANSI strings and the last two
						// bytes for Unicode strings, so the terminator is not kept.
						value = Encoding.Default.GetString(rawValue, 0, length - 1);
						break;
					}
					case PropertyType.UnicodeString:
					{
						byte[] rawValue = new Byte[length];
						reader.Read( rawValue, 0, length );
						value = Encoding.Unicode.GetString(rawValue, 0, length - 2);
						break;
					}
					case PropertyType.SystemTime:
						value = DateTime.FromFileTimeUtc(reader.ReadInt64());
						break;
					default:
					{
						byte[] rawValue = new byte[length];
						reader.Read( rawValue, 0, length );
						value = rawValue;
						break;
					}
				}
			}
			finally
			{
				// This check runs even when the switch threw. A mismatch raises
				// InvalidDataException in place of any earlier exception.
				if(offset + length != reader.BaseStream.Seek(0, SeekOrigin.Current))
					throw new InvalidDataException();
			}
			return value;
		}

		/// <summary>
		/// Seeks to the offset itself, so callers may construct records in any order. A deleted
		/// record reads only its header and leaves properties null.
		/// </summary>
		public WABRecord( Stream inputStream, uint offset )
		{
			BinaryReader reader = new BinaryReader( inputStream );
			inputStream.Seek( offset, SeekOrigin.Begin );

			header = Utils.Utils.ReadStruct<RecordHeaderStruct>(reader);

			if( !Deleted )
			{
				// each property needs at least its id and its tag (4 bytes each)
				if( (long)header.PropertyCount * 8 > inputStream.Length - inputStream.Position )
					throw new InvalidDataException();
				propertyIdList = new uint[ header.PropertyCount ];
				for( uint i = 0; i < header.PropertyCount; ++i )
					propertyIdList[ i ] = reader.ReadUInt32();

				properties = new SortedDictionary<uint, object>();
				for( uint i = 0; i < header.PropertyCount; ++i )
				{
					// For example, the tag 0x3001001F gives id 0x3001 and type 0x1F, which is
					// UnicodeString.
					uint propertyId = propertyIdList[i] >> 0x10;
					PropertyType type = (PropertyType)(propertyIdList[ i ] & 0xFFFF);
					if (reader.ReadUInt32() != propertyIdList[ i ]) 
						throw new InvalidDataException();
					if ((type & PropertyType.Mv) == 0)
					{
						// SortedDictionary.Add throws ArgumentException if the same id appears
						// twice in one record.
						properties.Add(propertyId, ReadPropertyValue(type, reader));
					} 
					else
					{
						// A multi-valued property stores a count, then a second uint that is read
						// but not kept, then that many length-prefixed values.
						uint count = reader.ReadUInt32();
						UInt32 u3 = reader.ReadUInt32();
						// each value needs at least its 4-byte length
						if ((long)count * 4 > inputStream.Length - inputStream.Position)
							throw new InvalidDataException();
						object[] value = new object[count];
						for (int j = 0; j < count; j++)
						{
							value[j] = ReadPropertyValue(type & ~PropertyType.Mv, reader);
						}
						this.properties.Add(propertyId, value);
					}
				}
			}
		}

		#endregion Constructors and Destructors

		#region Properties

		/// <summary>
		/// Get property value by id
		/// </summary>
		/// <param name="index">property id</param>
		/// <returns>property value or null if property doesn't exist</returns>
		public object this[uint index]
		{
			// This must not be called on a deleted record, because properties is null there.
			get
			{
				object value;
				if (properties.TryGetValue(index, out value))
					return value;
				return null;
			}
		}

		/// <summary>
		/// Gets a value indicating whether deleted
		/// </summary>
		public bool Deleted
		{
			// The record counts as deleted when the first header field is zero.
			get { return header.Mystery0 == 0; }
		}

		#endregion Properties

		public IEnumerator<KeyValuePair<uint, object>> GetEnumerator()
		{
			return properties.GetEnumerator();
		}

		private SortedDictionary<uint, object> properties;
		IEnumerator IEnumerable.GetEnumerator()
		{
			return properties.GetEnumerator();
		}

		#region Private

		[StructLayout( LayoutKind.Sequential, Pack = 1 )]
		private struct RecordHeaderStruct
		{
			internal uint Mystery0;
			internal uint Mystery1;
			internal uint Id;
			internal uint PropertyCount; // number of properties
			internal uint Mystery4;
			internal uint Mystery5;
			internal uint Mystery6;
			internal uint DataSize;
		}

		private RecordHeaderStruct header;
		private uint[] propertyIdList;

		#endregion Private
	}
}
