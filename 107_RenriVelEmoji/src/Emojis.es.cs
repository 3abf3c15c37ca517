/*
 * Supplies the base dictionary with Spanish-culture shortcode data, viewing a packed ulong array
 * as bytes.
 */
namespace RenriVel.Emoji;

internal sealed partial class ShortCodes_es : BinaryEncodedShortcodesDictionary
{
    static partial void LoadData();

    private static System.ReadOnlySpan<ulong> PackedData
    {
        get
        {
            // Runs before _data is read, so a partial implementation can fill it first.
            LoadData();
            return _data;
        }
    }

    /// <summary>
    /// The byte view is a multiple of eight long, so slicing trims it to the exact data length.
    /// </summary>
    private static System.ReadOnlySpan<byte> Data => System.Runtime.InteropServices.MemoryMarshal.AsBytes(PackedData).Slice(0, 208379);

    public ShortCodes_es()
        : base(System.Globalization.CultureInfo.GetCultureInfo("es"))
    {
    }

    protected override System.ReadOnlySpan<byte> GetData() => Data;

    protected override int MaxKeyLength
    {
        get => 60;
    }
}
