/*
 * Hands the base shortcode dictionary the es-MX culture, a byte view of packed data, and a 60
 * key-length limit.
 */
using System;
using System.Globalization;
using System.Runtime.InteropServices;

namespace RenriVel.Emoji;

internal sealed partial class ShortCodes_es_mx : BinaryEncodedShortcodesDictionary
{
    private static partial ReadOnlySpan<ulong> PackedData { get; }

    /// <summary>
    /// 208082 is not a multiple of 8, so the slice drops the unused trailing bytes of the last
    /// ulong.
    /// </summary>
    private static ReadOnlySpan<byte> Data =>
        MemoryMarshal.AsBytes(PackedData)[..208082];

    public ShortCodes_es_mx() : base(CultureInfo.GetCultureInfo("es-MX")) { }

    protected override ReadOnlySpan<byte> GetData() => Data;

    protected override int MaxKeyLength => 60;
}
