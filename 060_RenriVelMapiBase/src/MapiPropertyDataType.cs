/*
 * Property value type codes, where each multi-valued type adds the Mv bit to its single-value
 * code.
 */
using System;

namespace RenriVel.Mapi.Base
{
    /// <summary>
    /// Base codes share bits (Long = 3 contains Short = 2), so only the Mv bit gives an unambiguous
    /// HasFlag test.
    /// </summary>
    [Flags]
    public enum MapiPropertyDataType : ushort
    {
        Unspecified = 0,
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
        /// Example: MvLong = 0x1000 | 0x0003 = 0x1003, and clearing 0x1000 gives back Long.
        /// </summary>
        Mv = 0x1000,
        MvShort = Mv | Short,
        MvLong = Mv | Long,
        MvFloat = Mv | Float,
        MvDouble = Mv | Double,
        MvCurrency = Mv | Currency,
        MvApplicationTime = Mv | ApplicationTime,
        MvLongLong = Mv | LongLong,
        MvAnsiString = Mv | AnsiString,
        MvUnicodeString = Mv | UnicodeString,
        MvSystemTime = Mv | SystemTime,
        MvClsid = Mv | Clsid,
        MvBinary = Mv | Binary
    }
}
