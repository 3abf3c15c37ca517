/*
 * Supplies the base shortcode dictionary with Polish-culture binary data and a maximum key length.
 */
using System;
using System.Globalization;
using System.Runtime.InteropServices;

namespace RenriVel.Emoji;

internal sealed partial class ShortCodes_pl : BinaryEncodedShortcodesDictionary
{
    private static partial ReadOnlySpan<ulong> PackedData { get; }
    /// <summary>
    /// The ulong storage rounds up to whole eight-byte words, so the slice trims it back to 289260
    /// real bytes.
    /// </summary>
    private static ReadOnlySpan<byte> Data => MemoryMarshal.AsBytes(PackedData)[..289260];

    public ShortCodes_pl() : base(CultureInfo.GetCultureInfo("pl"))
    {
    }

    protected override ReadOnlySpan<byte> GetData() => Data;

    protected override int MaxKeyLength => 67;
}
