/*
 * Serves Korean shortcode data to the base dictionary, which uses the "ko" culture, by
 * reinterpreting PackedData as bytes for GetData.
 */
using System;
using System.Globalization;
using System.Runtime.InteropServices;
using RenriVel.Utils.Text;

namespace RenriVel.Emoji;

internal sealed partial class ShortCodes_ko : BinaryEncodedShortcodesDictionary
{
    /// <summary>
    /// Only the first 331100 bytes are exposed; the slice throws if PackedData holds fewer.
    /// </summary>
    private static ReadOnlySpan<byte> Data 
        => MemoryMarshal.AsBytes(PackedData)[..331100];

    public ShortCodes_ko() : base(CultureInfo.GetCultureInfo("ko"))
    {
    }

    protected override ReadOnlySpan<byte> GetData()
    {
        return Data;
    }

    protected override int MaxKeyLength => 63;
}
