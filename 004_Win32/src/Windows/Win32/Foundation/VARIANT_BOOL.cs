using System;
using System.CodeDom.Compiler;
using System.Diagnostics;

namespace Windows.Win32.Foundation;

[DebuggerDisplay("{Value}")]
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public readonly partial struct VARIANT_BOOL : IEquatable<VARIANT_BOOL>
{
    public readonly short Value;

    public VARIANT_BOOL(short value)
    {
        Value = value;
    }

    public static implicit operator short(VARIANT_BOOL value) => value.Value;

    public static explicit operator VARIANT_BOOL(short value) => new VARIANT_BOOL(value);

    public static bool operator ==(VARIANT_BOOL left, VARIANT_BOOL right) => left.Value == right.Value;

    public static bool operator !=(VARIANT_BOOL left, VARIANT_BOOL right) => !(left == right);

    public bool Equals(VARIANT_BOOL other) => Value == other.Value;

    public override bool Equals(object? obj)
    {
        return obj is VARIANT_BOOL value && Equals(value);
    }

    public override int GetHashCode() => Value.GetHashCode();

    public override string ToString() => $"0x{Value:x}";
}

partial struct VARIANT_BOOL
{
    /// <summary>
    /// Value for true.
    /// </summary>
    public static readonly VARIANT_BOOL VARIANT_TRUE = (VARIANT_BOOL)(-1);
}

partial struct VARIANT_BOOL
{
    /// <summary>
    /// Value for false.
    /// </summary>
    public static readonly VARIANT_BOOL VARIANT_FALSE = (VARIANT_BOOL)0;
}

partial struct VARIANT_BOOL
{
    /// <summary>
    /// Creates an instance of <see cref="VARIANT_BOOL" /> with the given <see cref="bool" />.
    /// </summary>
    /// <param name="value">The given <see cref="bool" />.</param>
    public VARIANT_BOOL(bool value)
    {
        Value = (short)(value ? VARIANT_TRUE : VARIANT_FALSE);
    }

    /// <summary>
    /// Converts the given <see cref="VARIANT_BOOL" /> into a <see cref="bool" />.
    /// </summary>
    /// <param name="value">The <see cref="VARIANT_BOOL" /> to convert.</param>
    /// <returns>A <see cref="bool" /> representing the value of the given <see cref="VARIANT_BOOL" />.</returns>
    public static implicit operator bool(VARIANT_BOOL value) => value != VARIANT_FALSE;

    /// <summary>
    /// Converts the given <see cref="bool" /> into a <see cref="VARIANT_BOOL" />.
    /// </summary>
    /// <param name="value">The <see cref="bool" /> to convert.</param>
    /// <returns>A <see cref="VARIANT_BOOL" /> representing the value of the given <see cref="bool" />.</returns>
    public static implicit operator VARIANT_BOOL(bool value) => value ? VARIANT_TRUE : VARIANT_FALSE;
}
