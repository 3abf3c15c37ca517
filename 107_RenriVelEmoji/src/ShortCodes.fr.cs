/*
 * Supplies the base shortcode dictionary with French culture, a byte view of the packed ulong
 * table and a key-length cap.
 */
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Unicode;

namespace RenriVel.Emoji;

internal sealed partial class ShortCodes_fr : BinaryEncodedShortcodesDictionary
{
    private static partial ReadOnlySpan<ulong> PackedData { get; }

    /// <summary>
    /// Reinterprets the ulongs as bytes and slices to 221541, which is not a multiple of 8, so
    /// trailing padding bytes in the last word are excluded.
    /// </summary>
    private static ReadOnlySpan<byte> Data =>
        MemoryMarshal.AsBytes(PackedData)[..221541];

    public ShortCodes_fr() : base(CultureInfo.GetCultureInfo("fr"))
    {
    }

    protected override ReadOnlySpan<byte> GetData() => Data;

    protected override int MaxKeyLength => 59;
}
