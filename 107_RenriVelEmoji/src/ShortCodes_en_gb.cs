/*
 * Pairs the en-GB culture with a packed byte buffer and hands both to the base shortcode
 * dictionary through its constructor and its GetData and MaxKeyLength overrides.
 */
using System.Globalization;
using System.Runtime.InteropServices;

namespace RenriVel.Emoji;

#pragma warning disable CS9192

internal sealed partial class ShortCodes_en_gb : BinaryEncodedShortcodesDictionary
{
    public ShortCodes_en_gb() : base(CultureInfo.GetCultureInfo("en-GB"))
    {
    }

    /// <summary>
    /// Views PackedData as raw bytes and keeps only the first 219260 of them.
    /// </summary>
    private static ReadOnlySpan<byte> Data => MemoryMarshal.AsBytes(PackedData).Slice(0, 219260);

    protected override ReadOnlySpan<byte> GetData() => Data;
    protected override int MaxKeyLength => 49;
}
