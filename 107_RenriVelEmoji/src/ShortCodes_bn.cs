/*
 * Gives the shared shortcode dictionary base class the Bengali ("bn") culture and its data, which
 * is stored as packed ulong values, viewed as bytes and cut to a fixed length.
 */
namespace RenriVel.Emoji;

internal sealed partial class ShortCodes_bn : BinaryEncodedShortcodesDictionary
{
    private static ReadOnlySpan<ulong> PackedData => [
    ];

    private static ReadOnlySpan<byte> Data => System.Runtime.InteropServices.MemoryMarshal.AsBytes(PackedData)[.. 440459];

    public ShortCodes_bn()
        : base(System.Globalization.CultureInfo.GetCultureInfo("bn"))
    {
    }

    protected override ReadOnlySpan<byte> GetData() => Data;

    protected override int MaxKeyLength => 64;
}
