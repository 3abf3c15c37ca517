using System;
using System.Globalization;
using System.Runtime.InteropServices;

namespace RenriVel.Emoji;

// File is auto generated. All changes will be overwritten when built.
internal sealed class ShortCodes_sv : BinaryEncodedShortcodesDictionary
{
    private static ReadOnlySpan<ulong> PackedData
    {
        get
        {
            return []; // placeholder
        }
    }
    /// <summary>
    /// Reinterprets the packed 64-bit words as raw bytes and keeps only the first 394815, so any
    /// padding bytes in the last word are dropped.
    /// </summary>
    private static ReadOnlySpan<byte> Data => MemoryMarshal.AsBytes(PackedData).Slice(0, 394815);

    /// <summary>
    /// Binds this dictionary to the Swedish ("sv") culture through the base constructor.
    /// </summary>
    public ShortCodes_sv() : base(CultureInfo.GetCultureInfo("sv")) { }

    protected override ReadOnlySpan<byte> GetData()
    {
        return Data;
    }

    protected override int MaxKeyLength => 46;
}
