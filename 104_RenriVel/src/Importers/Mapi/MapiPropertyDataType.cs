/*
 * MAPI property value type codes, held in an unsigned 16-bit field.
 */
namespace RenriVel.Importers.Mapi
{
	using System;

	/// <summary>
	/// See: https://msdn.microsoft.com/en-us/library/office/mt228362(v=exchg.140).aspx
	/// </summary>
	[Flags]
	internal enum MapiPropertyDataType : ushort
	{
		Unspecified = 0x0000,
		Null = 0x0001,
		Short = 0x0002,
		Long = 0x0003,
		Float = 0x0004,
		Double = 0x0005,
		Currency = 0x0006,
		ApplicationTime = 0x0007,
		Error = 0x000A,
		Boolean = 0x000B,
		Object = 0x000D,
		LongLong = 0x0014,
		AnsiString = 0x001E,
		UnicodeString = 0x001F,
		SystemTime = 0x0040,
		Clsid = 0x0048,
		Binary = 0x0102,

		/// <summary>
		/// Mv is the multi-valued bit; each Mv member ORs it with its base code, e.g. MvLong 0x1003
		/// = 0x1000 | Long 0x0003, so clearing 0x1000 gives the element type.
		/// </summary>
		Mv = 0x1000,
		MvShort = 0x1002,
		MvLong = 0x1003,
		MvFloat = 0x1004,
		MvDouble = 0x1005,
		MvCurrency = 0x1006,
		MvApplicationTime = 0x1007,
		MvLongLong = 0x1014,
		MvAnsiString = 0x101E,
		MvUnicodeString = 0x101F,
		MvSystemTime = 0x1040,
		MvClsid = 0x1048,
		MvBinary = 0x1102,
	}
}
