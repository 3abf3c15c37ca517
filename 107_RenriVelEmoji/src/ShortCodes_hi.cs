/*
 * Gives the base shortcode dictionary the "hi" culture and a packed byte table, which it reads
 * through GetData.
 */
namespace RenriVel.Emoji;

using System;
using System.Globalization;
using System.Runtime.InteropServices;

internal sealed partial class ShortCodes_hi : BinaryEncodedShortcodesDictionary
{
    /// <summary>
    /// Reinterprets PackedData as raw bytes and keeps only the first 434010.
    /// </summary>
    private static ReadOnlySpan<byte> Data => MemoryMarshal.AsBytes(PackedData)[..434010];

    public ShortCodes_hi() : base(CultureInfo.GetCultureInfo("hi"))
    {
    }

    protected override ReadOnlySpan<byte> GetData() => Data;

    protected override int MaxKeyLength => 68;
}
