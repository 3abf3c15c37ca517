using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Text;

namespace Windows.Win32.Foundation;

[DebuggerDisplay($"{{{nameof(DebuggerDisplay)}}}")]
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public readonly unsafe partial struct PCSTR : IEquatable<PCSTR>
{
    /// <summary>
    /// Value of the PCSTR.
    /// </summary>
    public readonly byte* Value;

    /// <summary>
    /// Initializes a new instance of the <see cref="PCSTR" /> struct.
    /// </summary>
    public PCSTR(byte* value)
    {
        Value = value;
    }

    public static implicit operator byte*(PCSTR value) => value.Value;

    public static explicit operator PCSTR(byte* value) => new PCSTR(value);

    public bool Equals(PCSTR other) => Value == other.Value;

    public override bool Equals(object? obj)
    {
        return obj is PCSTR value && Equals(value);
    }

    public override int GetHashCode() => unchecked((int)(long)Value);
}

unsafe partial struct PCSTR
{
    /// <summary>
    /// Gets the length of a PCSTR in bytes.
    /// </summary>
    /// <remarks>This is a relative length to a fixed buffer, not a relative length starting
    /// at the current <see cref="PCSTR"/>.</remarks>
    public int Length
    {
        get
        {
            byte* temp = Value;

            while (temp != null && *temp != '\0')
            {
                temp++;
            }

            return checked((int)(temp - Value));
        }
    }

    /// <summary>
    /// Returns a string representation of the current <see cref="PCSTR" />.
    /// </summary>
    /// <returns>A string representation of the current <see cref="PCSTR" />.</returns>
    /// <remarks>This operation will only convert the string up to and excluding the first null terminating character.</remarks>
    public override string ToString() => Value is not null ? new string((sbyte*)Value, 0, Length, Encoding.Default) : null!;
}

unsafe partial struct PCSTR
{
    /// <summary>
    /// Gets a <see cref="ReadOnlySpan{T}" /> of the bytes in the PCSTR.
    /// </summary>
    public ReadOnlySpan<byte> AsSpan() => Value is not null ? new ReadOnlySpan<byte>(Value, Length) : default;

    private string DebuggerDisplay => ToString();
}
