using System;
using System.Globalization;
using System.Runtime.InteropServices;

namespace RenriVel.Emoji;

internal sealed partial class ShortCodes_ja : BinaryEncodedShortcodesDictionary
{
    // This class is implemented as a completely static dataset because it is very big, and because it fully represents
    // the entire language and will not change at runtime while the app is running.

    static ReadOnlySpan<byte> Data => MemoryMarshal.AsBytes(PackedData).Slice(0, 305619);

    public ShortCodes_ja()
        : base(CultureInfo.GetCultureInfo("ja"))
    {
    }

    /// <summary>
    /// Returns the packed table sliced to its exact byte length, since the backing storage may be
    /// padded beyond the encoded data.
    /// </summary>
    protected override ReadOnlySpan<byte> GetData()
        => Data;

    /// <summary>
    /// Longest short-code key in this table, in characters.
    /// </summary>
    protected override int MaxKeyLength => 52;
}
