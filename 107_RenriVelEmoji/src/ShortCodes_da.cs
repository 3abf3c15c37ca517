/*
 * Supplies the base shortcode dictionary with a packed Danish byte table and a key-length limit.
 */
namespace RenriVel.Emoji;
#pragma warning disable CS1591
#pragma warning disable CA1810
using System;
using System.Globalization;
using System.Runtime.InteropServices;

internal sealed partial class ShortCodes_da : BinaryEncodedShortcodesDictionary
{
    /// <summary>
    /// Views PackedData as raw bytes and keeps only the first 206760, so a shorter buffer would
    /// make this slice throw.
    /// </summary>
    private static ReadOnlySpan<byte> Data => MemoryMarshal.AsBytes(PackedData)[..206760];
    public ShortCodes_da() : base(CultureInfo.GetCultureInfo("da")) { }
    protected override ReadOnlySpan<byte> GetData() => Data;
    protected override int MaxKeyLength => 63;
}
