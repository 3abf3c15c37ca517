using System;
using System.CodeDom.Compiler;
using System.Diagnostics;

namespace Windows.Win32.Foundation;

[DebuggerDisplay("{Value}")]
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public readonly struct COLORREF : IEquatable<COLORREF>
{
    public readonly uint Value;

    public COLORREF(uint value)
    {
        Value = value;
    }

    public static implicit operator uint(COLORREF value) => value.Value;

    public static explicit operator COLORREF(uint value) => new COLORREF(value);

    public static bool operator ==(COLORREF left, COLORREF right) => left.Value == right.Value;

    public static bool operator !=(COLORREF left, COLORREF right) => !(left == right);

    public bool Equals(COLORREF other) => Value == other.Value;

    public override bool Equals(object? obj)
    {
        return obj is COLORREF value && Equals(value);
    }

    public override int GetHashCode() => Value.GetHashCode();

    public override string ToString() => $"0x{Value:x}";
}
