using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace Windows.Win32.Foundation;

[DebuggerDisplay($"{{{nameof(DebuggerDisplay)}}}")]
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public readonly unsafe partial struct PCWSTR : IEquatable<PCWSTR>
{
    /// <summary>
    /// Value of the PCWSTR.
    /// </summary>
    public readonly char* Value;

    /// <summary>
    /// Initializes a new instance of the <see cref="PCWSTR" /> struct.
    /// </summary>
    public PCWSTR(char* value)
    {
        Value = value;
    }

    /// <summary>
    /// Implicitly converts the given <see cref="PCWSTR" /> to its equivalent
    /// <c>wchar_t*</c>.
    /// </summary>
    public static explicit operator char*(PCWSTR value) => value.Value;

    /// <summary>
    /// Implicitly converts the given <c>wchar_t*</c> to a <see cref="PCWSTR" />.
    /// </summary>
    public static implicit operator PCWSTR(char* value) => new PCWSTR(value);

    public bool Equals(PCWSTR other) => Value == other.Value;

    public override bool Equals(object? obj)
    {
        return obj is PCWSTR value && Equals(value);
    }

    public override int GetHashCode() => unchecked((int)(long)Value);
}

unsafe partial struct PCWSTR
{
    /// <summary>
    /// Gets the length of a PCWSTR in Unicode characters.
    /// </summary>
    /// <remarks>This is a relative length to a fixed buffer, not a relative length starting
    /// at the current <see cref="PCWSTR"/>.</remarks>
    public int Length
    {
        get
        {
            char* temp = Value;

            while (temp != null && *temp != '\0')
            {
                temp++;
            }

            return checked((int)(temp - Value));
        }
    }

    /// <summary>
    /// Returns a string representation of the current <see cref="PCWSTR" />.
    /// </summary>
    /// <returns>A string representation of the current <see cref="PCWSTR" />.</returns>
    /// <remarks>This operation will only convert the string up to and excluding the first null terminating character.</remarks>
    public override string ToString() => Value is not null ? new string(Value) : null!;
}

unsafe partial struct PCWSTR
{
    /// <summary>
    /// Gets a <see cref="ReadOnlySpan{T}" /> of the characters in the PCWSTR.
    /// </summary>
    public ReadOnlySpan<char> AsSpan() => Value is not null ? new ReadOnlySpan<char>(Value, Length) : default;

    private string DebuggerDisplay => ToString();
}
