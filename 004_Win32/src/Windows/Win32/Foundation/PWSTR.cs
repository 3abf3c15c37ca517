using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace Windows.Win32.Foundation;

[DebuggerDisplay($"{{{nameof(DebuggerDisplay)},nq}}")]
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public readonly unsafe partial struct PWSTR : IEquatable<PWSTR>
{
    /// <summary>
    /// Value of the PWSTR.
    /// </summary>
    public readonly char* Value;

    /// <summary>
    /// Initializes a new instance of the <see cref="PWSTR" /> struct.
    /// </summary>
    public PWSTR(char* value)
    {
        Value = value;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="PWSTR" /> struct.
    /// </summary>
    public PWSTR(nint value)
        : this((char*)value)
    {
    }

    /// <summary>
    /// Implicitly converts the current <see cref="PWSTR" /> to its equivalent
    /// <c>wchar_t*</c>.
    /// </summary>
    public static implicit operator char*(PWSTR value) => value.Value;

    /// <summary>
    /// Implicitly converts the given <c>wchar_t*</c> to a <see cref="PWSTR" />.
    /// </summary>
    public static implicit operator PWSTR(char* value) => new PWSTR(value);

    public static bool operator ==(PWSTR left, PWSTR right) => left.Value == right.Value;

    public static bool operator !=(PWSTR left, PWSTR right) => !(left == right);

    public bool Equals(PWSTR other) => Value == other.Value;

    public override bool Equals(object? obj)
    {
        return obj is PWSTR value && Equals(value);
    }

    public override int GetHashCode() => unchecked((int)(long)Value);

    public override string ToString() => new PCWSTR(Value).ToString();
}

unsafe partial struct PWSTR
{
    /// <summary>
    /// Implicitly converts the current <see cref="PWSTR"/> to its equivalent
    /// read-only <see cref="PCWSTR"/>.
    /// </summary>
    public static implicit operator PCWSTR(PWSTR value) => new PCWSTR(value.Value);
}

unsafe partial struct PWSTR
{
    /// <summary>
    /// Gets the length of a PWSTR in Unicode characters.
    /// </summary>
    /// <remarks>This is a relative length to a fixed buffer.</remarks>
    public int Length => new PCWSTR(Value).Length;

    /// <summary>
    /// Gets a <see cref="Span{T}" /> of the characters in the PWSTR.
    /// </summary>
    public Span<char> AsSpan() => Value is not null ? new Span<char>(Value, Length) : default;

    private string DebuggerDisplay => ToString();
}
