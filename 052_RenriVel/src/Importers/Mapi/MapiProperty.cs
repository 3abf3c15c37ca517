/*
 * Holds one MAPI property as a read-only type, id and value, and defines the type codes that the
 * importer matches on.
 */
using System;

namespace RenriVel.Importers.Mapi
	{

	public class MapiProperty
		{
		private MapiPropertyDataType type;
		private ushort id;
		/// <summary>
		/// The runtime type of Value follows Type. The converter expects a uint for Long, a string
		/// for string types, byte[] for Binary and object[] for MvBinary.
		/// </summary>
		private object value;

		public MapiProperty(MapiPropertyDataType type, ushort id, object value )
			{
			this.type = type;
			this.id = id;
			this.value = value;
			}

		public MapiPropertyDataType Type { get { return type; } }

		public ushort Id { get { return id; } }
		public object Value { get { return value; } }

		}

	/// <summary>
	/// Mv (0x1000) is ORed onto a base type for multi-valued properties, so MvBinary is 0x1102.
	/// </summary>
	[Flags]
	public enum MapiPropertyDataType : ushort
		{
		Unspecified = 0x0,
		Null = 0x1,
		Short = 0x2,
		Long = 0x3,
		Float = 0x4,
		Double = 0x5,
		Currency = 0x6,
		ApplicationTime = 0x7,
		Error = 0xa,
		Boolean = 0xb,
		Object = 0xd,
		LongLong = 0x14,
		AnsiString = 0x1e,
		UnicodeString = 0x1f,
		SystemTime = 0x40,
		Clsid = 0x48,
		Binary = 0x102,
		Mv = 0x1000,
		MvShort = Short | Mv,
		MvLong = Long | Mv,
		MvFloat = Float | Mv,
		MvDouble = Double | Mv,
		MvCurrency = Currency | Mv,
		MvApplicationTime = ApplicationTime | Mv,
		MvLongLong = LongLong | Mv,
		MvAnsiString = AnsiString | Mv,
		MvUnicodeString = UnicodeString | Mv,
		MvSystemTime = SystemTime | Mv,
		MvClsid = Clsid | Mv,
		MvBinary = Binary | Mv
		}
	}
