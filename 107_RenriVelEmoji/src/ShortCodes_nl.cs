/*
 * Hands the base shortcode dictionary its Dutch culture, packed data bytes and a 62-character key
 * limit, which it reads through the overrides.
 */
using System;
using System.Globalization;
using System.Runtime.InteropServices;

namespace RenriVel.Emoji;

internal sealed partial class ShortCodes_nl : BinaryEncodedShortcodesDictionary
{
    public ShortCodes_nl() : base(CultureInfo.GetCultureInfo("nl"))
    {
    }

    /// <summary>
    /// Views PackedData as raw bytes without copying, keeping the first 159080; Slice throws if
    /// fewer bytes exist.
    /// </summary>
    private static ReadOnlySpan<byte> Data => MemoryMarshal.AsBytes(PackedData).Slice(0, 159080);

    protected override ReadOnlySpan<byte> GetData() => Data;
    protected override int MaxKeyLength => 62;
}
