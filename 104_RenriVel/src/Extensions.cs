namespace RenriVel;

using System;

static class Extensions
{
    /// <summary>
    /// Treats a null array the same as one with zero elements, so callers need no separate null
    /// check.
    /// </summary>
    public static bool IsNullOrEmpty(this Array? array)
    {
        return (array == null || array.Length == 0);
    }

    /// <summary>
    /// True for null, empty or white-space-only text.
    /// </summary>
    public static bool IsNullOrEmptyOrWhitespace(this string? text) => string.IsNullOrWhiteSpace(text);
}
