namespace RenriVel.Emoji;
using System;
using System.Globalization;
using System.Runtime.InteropServices;


// ReSharper disable disable RedundantNameQualifier
// ReSharper disable disable InconsistentNaming
// ReSharper disable disable SuggestVarOrType_Elsewhere
// ReSharper disable disable SuggestVarOrType_BuiltInTypes
// ReSharper disable disable ArrangeNamespaceBody
// ReSharper disable disable RedundantCast
// ReSharper disable disable CheckNamespace
// ReSharper disable disable CommentTypo
internal sealed partial class ShortCodes_it : BinaryEncodedShortcodesDictionary
{
    private static ReadOnlySpan<ulong> PackedData => new ulong[]
    {
    };

    private static ReadOnlySpan<byte> Data => MemoryMarshal.AsBytes(PackedData)[..166442];

    /// <summary>
    /// GetCultureInfo returns a cached, read-only culture, so every instance of this dictionary
    /// shares one object and no culture data is built per construction.
    /// </summary>
    public ShortCodes_it() : base(CultureInfo.GetCultureInfo("it"))
    {
    }

    protected override ReadOnlySpan<byte> GetData()
    {
        return Data;
    }

    protected override int MaxKeyLength => 57;
}
