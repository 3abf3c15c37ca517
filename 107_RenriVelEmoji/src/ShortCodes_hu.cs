/*
 * Hands the base dictionary this class's packed shortcode table, read as bytes and trimmed, under
 * the "hu" culture.
 */
using System;
using System.Globalization;

namespace RenriVel.Emoji;

internal sealed partial class ShortCodes_hu : BinaryEncodedShortcodesDictionary
{
    private static partial ReadOnlySpan<ulong> PackedData { get; }
	/// <summary>
	/// Reinterpreting ulongs gives a multiple of eight bytes, so the slice keeps exactly the first
	/// 294747.
	/// </summary>
	private static ReadOnlySpan<byte> Data => System.Runtime.InteropServices.MemoryMarshal.AsBytes(PackedData)[0..294747];
    public ShortCodes_hu() : base(CultureInfo.GetCultureInfo("hu"))
    {
    }

    protected override ReadOnlySpan<byte> GetData() => Data;

    protected override int MaxKeyLength => 54;
}
