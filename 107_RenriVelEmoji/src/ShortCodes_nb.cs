/*
 * Serves the shortcode table for the "nb" culture to the base dictionary as bytes read from packed
 * ulong storage.
 */
using System;
using System.Globalization;
using System.Runtime.InteropServices;

namespace RenriVel.Emoji;

internal sealed partial class ShortCodes_nb : BinaryEncodedShortcodesDictionary
{
    private static partial ReadOnlySpan<ulong> PackedData { get; }

    /// <summary>
    /// The packed words are read as bytes and cut to 195562, which is not a multiple of 8, so any
    /// padding bytes after the data are dropped.
    /// </summary>
    private static ReadOnlySpan<byte> Data
        => MemoryMarshal.AsBytes(PackedData)[..195562];

    public ShortCodes_nb() : base(CultureInfo.GetCultureInfo("nb"))
    {
    }

    protected override ReadOnlySpan<byte> GetData() => Data;

    protected override int MaxKeyLength => 52;
}
