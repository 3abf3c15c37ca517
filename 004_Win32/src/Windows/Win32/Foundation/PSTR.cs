using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace Windows.Win32.Foundation;

[DebuggerDisplay($"{{{nameof(DebuggerDisplay)},nq}}")]
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public readonly unsafe partial struct PSTR : IEquatable<PSTR>
{
    public readonly byte* Value;

    public PSTR(byte* value)
    {
        Value = value;
    }

    public PSTR(nint value)
        : this((byte*)value)
    {
    }

    public static implicit operator byte*(PSTR value) => value.Value;

    public static implicit operator PSTR(byte* value) => new PSTR(value);

    public static bool operator ==(PSTR left, PSTR right) => left.Value == right.Value;

    public static bool operator !=(PSTR left, PSTR right) => !(left == right);

    public bool Equals(PSTR other) => Value == other.Value;

    public override bool Equals(object? obj)
    {
        return obj is PSTR value && Equals(value);
    }

    public override int GetHashCode() => unchecked((int)(long)Value);

    public override string ToString() => new PCSTR(Value).ToString();
}

unsafe partial struct PSTR
{
    /// <summary>
    /// Implicitly converts the current <see cref="PSTR"/> to its equivalent
    /// read-only <see cref="PCSTR"/>.
    /// </summary>
    public static implicit operator PCSTR(PSTR value) => new PCSTR(value.Value);
}

unsafe partial struct PSTR
{
    /// <summary>
    /// Gets the length of a PSTR in bytes.
    /// </summary>
    /// <remarks>This is a relative length to a fixed buffer.</remarks>
    public int Length => new PCSTR(Value).Length;

    /// <summary>
    /// Gets a <see cref="Span{T}" /> of the bytes in the PSTR.
    /// </summary>
    public Span<byte> AsSpan() => Value is not null ? new Span<byte>(Value, Length) : default;

    private string DebuggerDisplay => ToString();
}
