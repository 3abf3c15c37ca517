namespace RenriVel.Emoji;
using RenriVel.Utils.Text;
using System;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
internal sealed partial class ShortCodes_pt : BinaryEncodedShortcodesDictionary
{
    private static ReadOnlySpan<ulong> PackedData => new ulong[]
    {
    };
    private static ReadOnlySpan<byte> Data => MemoryMarshal.AsBytes(PackedData)[..211605];
    public ShortCodes_pt() : base(CultureInfo.GetCultureInfo("pt"))
    {
    }
    ///<inheritdoc/>
    protected override ReadOnlySpan<byte> GetData()
    {
        return Data;
    }
    ///<inheritdoc/>
    protected override int MaxKeyLength => 67;
}
