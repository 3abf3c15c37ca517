/*
 * Hands the base shortcode dictionary the Estonian culture and a packed byte table through its
 * constructor and overrides.
 */
using System.Globalization;

namespace RenriVel.Emoji;

#pragma warning disable IDE1006 // Naming Styles

internal sealed partial class ShortCodes_et : BinaryEncodedShortcodesDictionary
{
    /// <summary>
    /// Reinterprets PackedData as bytes, keeping only the first 223139.
    /// </summary>
    private static ReadOnlySpan<byte> Data => 
        System.Runtime.InteropServices.MemoryMarshal.AsBytes(PackedData).Slice(0, 223139);

    public ShortCodes_et() : base(CultureInfo.GetCultureInfo("et")) { }
    
    protected override ReadOnlySpan<byte> GetData() => Data;

    protected override int MaxKeyLength => 56;
}
