using System;
using System.Buffers;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Windows.Win32.Foundation;

[DebuggerDisplay("{Value}")]
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public readonly unsafe partial struct BSTR : IEquatable<BSTR>
{
    public readonly char* Value;

    public BSTR(char* value)
    {
        Value = value;
    }

    public BSTR(nint value)
        : this((char*)value)
    {
    }

    public static implicit operator char*(BSTR value) => value.Value;

    public static explicit operator BSTR(char* value) => new BSTR(value);

    public static bool operator ==(BSTR left, BSTR right) => left.Value == right.Value;

    public static bool operator !=(BSTR left, BSTR right) => !(left == right);

    public bool Equals(BSTR other) => Value == other.Value;

    public override bool Equals(object? obj)
    {
        return obj is BSTR value && Equals(value);
    }

    public override int GetHashCode() => unchecked((int)(long)Value);

    public override string? ToString()
    {
        if (Value is null)
        {
            return null!;
        }

        return Marshal.PtrToStringBSTR((nint)Value);
    }
}

unsafe partial struct BSTR
{
    public static implicit operator nint(BSTR value) => (nint)value.Value;

    public static explicit operator BSTR(nint value) => new BSTR((char*)(void*)value);

    public static explicit operator BSTR(nuint value) => new BSTR((char*)(void*)value);
}

unsafe partial struct BSTR
{
    /// <summary>
    /// Gets the length of a BSTR in Unicode characters.
    /// </summary>
    /// <remarks>Not a relative length to a fixed buffer, the actual length of <see cref="Value"/>.</remarks>
    public int Length => Value is not null ? checked((int)(*((uint*)Value - 1) / sizeof(char))) : 0;

    /// <summary>
    /// Gets a <see cref="ReadOnlySpan{T}" /> of the characters in the BSTR.
    /// </summary>
    public static implicit operator ReadOnlySpan<char>(BSTR bstr)
    {
        if (bstr.Value is null)
        {
            return default;
        }

        return new ReadOnlySpan<char>(bstr.Value, *((int*)bstr.Value - 1) / sizeof(char));
    }

    /// <summary>
    /// Gets a <see cref="ReadOnlySpan{T}" /> of the characters in the BSTR.
    /// </summary>
    public ReadOnlySpan<char> AsSpan() => this;
}
