using System;
using System.Globalization;

namespace RenriVel.Emoji;

/// <summary>
/// The span forms of <see cref="CompareInfo.IsPrefix(string, string, CompareOptions)"/> and
/// <see cref="CompareInfo.IndexOf(string, string, CompareOptions)"/>, which .NET Framework lacks.
/// </summary>
internal static class CompareInfoSpanExtensions
{
    public static bool IsPrefix(this CompareInfo compareInfo, ReadOnlySpan<char> source, ReadOnlySpan<char> prefix, CompareOptions options)
        => compareInfo.IsPrefix(source.ToString(), prefix.ToString(), options);

    public static int IndexOf(this CompareInfo compareInfo, ReadOnlySpan<char> source, ReadOnlySpan<char> value, CompareOptions options)
        => compareInfo.IndexOf(source.ToString(), value.ToString(), options);
}
