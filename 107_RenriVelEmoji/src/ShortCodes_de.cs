/*
 * Gives the base dictionary the German culture, its packed byte data through GetData, and a
 * maximum key length of 65.
 */
using System;
using System.Buffers.Binary;
using System.Globalization;

namespace RenriVel.Emoji;

#nullable disable
#pragma warning disable
internal sealed partial class ShortCodes_de : BinaryEncodedShortcodesDictionary
{
    private static ReadOnlySpan<byte> Data
    {
        get
        {
            // Reads PackedData as raw bytes and keeps only the first 190559 of them.
            return System.Runtime.InteropServices.MemoryMarshal.AsBytes(PackedData).Slice(0, 190559);
        }
    }

    public ShortCodes_de() : base(CultureInfo.GetCultureInfo("de"))
    {
    }

    protected override ReadOnlySpan<byte> GetData() => Data;

    protected override int MaxKeyLength => 65;
}
