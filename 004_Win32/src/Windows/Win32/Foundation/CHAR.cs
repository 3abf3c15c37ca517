using System;
using System.CodeDom.Compiler;
using System.Diagnostics;

namespace Windows.Win32.Foundation;

[DebuggerDisplay("{Value}")]
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public readonly struct CHAR : IEquatable<CHAR>
{
    public readonly sbyte Value;

    public CHAR(sbyte value)
    {
        Value = value;
    }

    public static implicit operator sbyte(CHAR value) => value.Value;

    public static explicit operator CHAR(sbyte value) => new CHAR(value);

    public static bool operator ==(CHAR left, CHAR right) => left.Value == right.Value;

    public static bool operator !=(CHAR left, CHAR right) => !(left == right);

    public bool Equals(CHAR other) => Value == other.Value;

    public override bool Equals(object? obj)
    {
        return obj is CHAR value && Equals(value);
    }

    public override int GetHashCode() => Value.GetHashCode();

    public override string ToString() => $"0x{Value:x}";
}
