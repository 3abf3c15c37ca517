using System;
using System.CodeDom.Compiler;
using System.Diagnostics;

namespace Windows.Win32.Foundation;

[DebuggerDisplay("{Value}")]
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public readonly unsafe partial struct HANDLE : IEquatable<HANDLE>
{
    /// <summary>
    /// Represents a <see cref="HANDLE"/> with its value set to <c>NULL</c>.
    /// </summary>
    public static HANDLE Null => default;

    /// <summary>
    /// Indicates whether or not the current <see cref="HANDLE"/> is equivalent
    /// to <c>NULL</c>.
    /// </summary>
    public bool IsNull => Value == default;

    public readonly void* Value;

    public HANDLE(void* value)
    {
        Value = value;
    }

    public HANDLE(nint value)
        : this((void*)value)
    {
    }

    public static implicit operator void*(HANDLE value) => value.Value;

    public static explicit operator HANDLE(void* value) => new HANDLE(value);

    public static bool operator ==(HANDLE left, HANDLE right) => left.Value == right.Value;

    public static bool operator !=(HANDLE left, HANDLE right) => !(left == right);

    public bool Equals(HANDLE other) => Value == other.Value;

    public override bool Equals(object? obj)
    {
        return obj is HANDLE value && Equals(value);
    }

    public override int GetHashCode() => unchecked((int)(long)Value);

    public override string ToString() => $"0x{(ulong)Value:x}";
}

unsafe partial struct HANDLE
{
    public static implicit operator nint(HANDLE value) => (nint)value.Value;

    public static explicit operator HANDLE(nint value) => new HANDLE((void*)value);

    public static explicit operator HANDLE(nuint value) => new HANDLE((void*)value);
}
