/*
 * Supplies Thai-culture shortcode data to the base dictionary: packed ulong constants are exposed
 * as bytes through GetData, and a fixed key length limit is reported.
 */
using System;

namespace RenriVel.Emoji;

internal sealed partial class ShortCodes_th : BinaryEncodedShortcodesDictionary
{
    static ReadOnlySpan<ulong> PackedData =>
    [
	    0x72A8020742BEC067, 0xA15150F08A877C18, 0x81294370721875F0, 0x5A82B316DB3F0245,
	    0x8950A85108548A54, 0x5758720570025017, 0x8A3CACCA696C034D, 0x8B13552164AC1364,
	    0x54E082B159D3EC11, 0x5BF2DC60548E932D, 0xDBA7AAB2EB391AA7, 0x019D2C135AF4E095
    ];

    static ReadOnlySpan<byte> Data => System.Runtime.InteropServices.MemoryMarshal.AsBytes(PackedData)[..385541];
	
    /// <summary>
    /// Binds the dictionary to the culture looked up by the name "th".
    /// </summary>
    public ShortCodes_th() : base(System.Globalization.CultureInfo.GetCultureInfo("th"))
    {
    }

    /// <summary>
    /// Hands the base class the byte view of the packed constants.
    /// </summary>
    protected override ReadOnlySpan<byte> GetData() => Data;

    protected override int MaxKeyLength => 64;
}
