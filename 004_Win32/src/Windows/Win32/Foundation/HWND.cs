using System;
using System.CodeDom.Compiler;
using System.Diagnostics;

namespace Windows.Win32.Foundation;

[DebuggerDisplay("{Value}")]
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public readonly unsafe partial struct HWND : IEquatable<HWND>
{
    /// <summary>
    /// Represents a <see cref="HWND"/> with its value set to <c>NULL</c>.
    /// </summary>
    public static HWND Null => default;

    /// <summary>
    /// Indicates whether or not the current <see cref="HWND"/> is equivalent
    /// to <c>NULL</c>.
    /// </summary>
    public bool IsNull => Value == default;

    public readonly void* Value;

    public HWND(void* value)
    {
        Value = value;
    }

    public HWND(nint value)
        : this((void*)value)
    {
    }

    public static implicit operator void*(HWND value) => value.Value;

    public static explicit operator HWND(void* value) => new HWND(value);

    public static bool operator ==(HWND left, HWND right) => left.Value == right.Value;

    public static bool operator !=(HWND left, HWND right) => !(left == right);

    public bool Equals(HWND other) => Value == other.Value;

    public override bool Equals(object? obj)
    {
        return obj is HWND value && Equals(value);
    }

    public override int GetHashCode() => unchecked((int)(long)Value);

    public override string ToString() => $"0x{(ulong)Value:x}";
}

unsafe partial struct HWND
{
    public static implicit operator nint(HWND value) => (nint)value.Value;

    public static explicit operator HWND(nint value) => new HWND((void*)value);

    public static explicit operator HWND(nuint value) => new HWND((void*)value);
}

unsafe partial struct HWND
{
    public static implicit operator HANDLE(HWND value) => new HANDLE(value.Value);
}
