/*
 * Helpers treating a null or zero-length Secret<char> as empty; None calls Secret.Create on every
 * access, and From maps null or empty text to it.
 */
using System.Buffers;

namespace RenriVel;

public static class Sensitive
{
    public static Secret<char> None => Secret.Create(string.Empty);

    public static bool IsClear(this Secret<char> secret) => (secret?.GetLength() ?? 0) == 0;

    public static Secret<char> From(string? plain) => !string.IsNullOrEmpty(plain) ? Secret.Create(plain) : None;

    public static string Reveal(this Secret<char> secret) => secret?.RevealToString() ?? string.Empty;
}
