/*
 * Supplies the base shortcode dictionary with its Malay culture, a 70-character maximum key
 * length, and the encoded data that GetData returns on each call.
 */
using System;
using System.Globalization;
using System.Runtime.InteropServices;
using RenriVel.Utils.Text;

namespace RenriVel.Emoji;

#pragma warning disable CS1591
#pragma warning disable SA1600
#pragma warning disable SA1311
#pragma warning disable SA1402
#pragma warning disable SA1649
#nullable enable

	
internal sealed partial class ShortCodes_ms : BinaryEncodedShortcodesDictionary
{

	/// <summary>
	/// Views PackedData as raw bytes and keeps the first 164414, so any later bytes are never
	/// passed to the base class.
	/// </summary>
	private static ReadOnlySpan<byte> Data => MemoryMarshal.AsBytes(PackedData)[..164414];

	/// <summary>
	/// Initializes a new instance of the <see cref="ShortCodes_ms"/> class.
	/// </summary>
	public ShortCodes_ms() : base(CultureInfo.GetCultureInfo(name: "ms")) {
	}

	/// <inheritdoc />
	protected override ReadOnlySpan<byte> GetData() => Data;

	/// <inheritdoc />
	protected override int MaxKeyLength => 70;
}
