/*
 * Supplies the Russian shortcode table to BinaryEncodedShortcodesDictionary. The constructor
 * passes the "ru" culture to the base class, and GetData hands over the encoded byte table, which
 * MaxKeyLength bounds by key size.
 */
namespace RenriVel.Emoji;

internal sealed partial class ShortCodes_ru : BinaryEncodedShortcodesDictionary
{
    /// <summary>
    /// Holds the encoded table packed into 64-bit words; Data turns them back into a byte view.
    /// </summary>
    static System.ReadOnlySpan<ulong> PackedData => new ulong[]{0xffff00000eb18d01,0x1800000018001801,0x1801407000078ec9,0x1f41600002cb277d,0x1339100022cfe67c,0x213306200421c821,0x768644000897af21,0xbb8e6300005117b5,0x2f50750000805d6d,0x053b00000d202dc5,0x050e26f20802f73d,0x0f1f0000890cff01,0x01b81400005a82fc,0x2ca70000025a9be4,0x0f3de900082ebfa0,0x24230000801f84fb,0x074b00000fd1d969,0x430c00000c24ad50,0x00001a0316241cc1,0x4b1400000d4c001f,0x013f00001335c269,0x1cc1010406500202,0x4510891000004704,0x0293011f00001588,0x1f47001300002025,0x2904000000b01517,0x0e29002d000002c8,0x0019001f0000258d,0x00219018080c1a98};

    protected override System.ReadOnlySpan<byte> GetData()
    {
        return Data;
    }

    /// <summary>
    /// Declared upper bound on key length for this table.
    /// </summary>
    protected override int MaxKeyLength => 71;

    /// <summary>
    /// AsBytes reinterprets the words as bytes in machine byte order without copying, then Slice
    /// fixes the byte length.
    /// </summary>
    private static System.ReadOnlySpan<byte> Data => System.Runtime.InteropServices.MemoryMarshal.AsBytes(PackedData).Slice(0, 390988);

    public ShortCodes_ru() : base(System.Globalization.CultureInfo.GetCultureInfo("ru"))
    {
    }
}
