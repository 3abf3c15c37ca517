using System;

namespace RenriVel.Emoji;

// The packed bytes of these shortcode tables did not come with the source: each table's PackedData
// is empty, so its stated length is past its end and BinaryEncodedShortcodesDictionary reads it as
// a table without entries (English then takes its names from JoyPixelsShortCodes).

internal sealed partial class ShortCodes_da
{
    private static ReadOnlySpan<ulong> PackedData => ReadOnlySpan<ulong>.Empty;
}

internal sealed partial class ShortCodes_de
{
    private static ReadOnlySpan<ulong> PackedData => ReadOnlySpan<ulong>.Empty;
}

internal sealed partial class ShortCodes_en
{
    private static ReadOnlySpan<ulong> PackedData => ReadOnlySpan<ulong>.Empty;
}

internal sealed partial class ShortCodes_en_gb
{
    private static ReadOnlySpan<ulong> PackedData => ReadOnlySpan<ulong>.Empty;
}

internal sealed partial class ShortCodes_et
{
    private static ReadOnlySpan<ulong> PackedData => ReadOnlySpan<ulong>.Empty;
}

internal sealed partial class ShortCodes_hi
{
    private static ReadOnlySpan<ulong> PackedData => ReadOnlySpan<ulong>.Empty;
}

internal sealed partial class ShortCodes_ja
{
    private static ReadOnlySpan<ulong> PackedData => ReadOnlySpan<ulong>.Empty;
}

internal sealed partial class ShortCodes_ko
{
    private static ReadOnlySpan<ulong> PackedData => ReadOnlySpan<ulong>.Empty;
}

internal sealed partial class ShortCodes_lt
{
    private static ReadOnlySpan<ulong> PackedData => ReadOnlySpan<ulong>.Empty;
}

internal sealed partial class ShortCodes_ms
{
    private static ReadOnlySpan<ulong> PackedData => ReadOnlySpan<ulong>.Empty;
}

internal sealed partial class ShortCodes_nl
{
    private static ReadOnlySpan<ulong> PackedData => ReadOnlySpan<ulong>.Empty;
}

internal sealed partial class ShortCodes_zh
{
    private static ReadOnlySpan<ulong> PackedData => ReadOnlySpan<ulong>.Empty;
}

internal sealed partial class ShortCodes_es_mx
{
    private static partial ReadOnlySpan<ulong> PackedData => ReadOnlySpan<ulong>.Empty;
}

internal sealed partial class ShortCodes_fr
{
    private static partial ReadOnlySpan<ulong> PackedData => ReadOnlySpan<ulong>.Empty;
}

internal sealed partial class ShortCodes_hu
{
    private static partial ReadOnlySpan<ulong> PackedData => ReadOnlySpan<ulong>.Empty;
}

internal sealed partial class ShortCodes_nb
{
    private static partial ReadOnlySpan<ulong> PackedData => ReadOnlySpan<ulong>.Empty;
}

internal sealed partial class ShortCodes_pl
{
    private static partial ReadOnlySpan<ulong> PackedData => ReadOnlySpan<ulong>.Empty;
}

internal sealed partial class ShortCodes_es
{
    /// <summary>
    /// The packed table that LoadData fills; no LoadData part came with the source.
    /// </summary>
    private static ulong[] _data = Array.Empty<ulong>();
}

/// <summary>
/// The "fi" shortcode table that ShortCodes registers; none of its data came with the source, so
/// it has no entries.
/// </summary>
internal sealed class ShortCodes_fi : BinaryEncodedShortcodesDictionary
{
    public ShortCodes_fi() : base(System.Globalization.CultureInfo.GetCultureInfo("fi"))
    {
    }

    protected override ReadOnlySpan<byte> GetData() => ReadOnlySpan<byte>.Empty;

    protected override int MaxKeyLength => 0;
}

/// <summary>
/// The "uk" shortcode table that ShortCodes registers; none of its data came with the source, so
/// it has no entries.
/// </summary>
internal sealed class ShortCodes_uk : BinaryEncodedShortcodesDictionary
{
    public ShortCodes_uk() : base(System.Globalization.CultureInfo.GetCultureInfo("uk"))
    {
    }

    protected override ReadOnlySpan<byte> GetData() => ReadOnlySpan<byte>.Empty;

    protected override int MaxKeyLength => 0;
}
