using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Windows.Win32.Foundation;

[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public struct DECIMAL
{
    public ushort wReserved;

    public _Anonymous1_e__Union Anonymous1;

    public uint Hi32;

    public _Anonymous2_e__Union Anonymous2;

    /// <summary>
    /// Initializes a new instance of the <see cref="DECIMAL" /> struct.
    /// </summary>
    /// <param name="value">The given <see cref="decimal" />.</param>
    public unsafe DECIMAL(decimal value)
    {
        this = *(DECIMAL*)&value;
    }

    /// <summary>
    /// Implicitly converts the given <see cref="DECIMAL" /> into a <see cref="decimal" />.
    /// </summary>
    /// <param name="value">The <see cref="DECIMAL" /> to convert.</param>
    /// <returns>A <see cref="decimal" /> representing the value of the given <see cref="DECIMAL" />.</returns>
    public unsafe static implicit operator decimal(DECIMAL value) => *(decimal*)&value;

    /// <summary>
    /// Implicitly converts the given <see cref="System.Decimal" /> into a <see cref="DECIMAL" />.
    /// </summary>
    /// <param name="value">The <see cref="decimal" /> to convert.</param>
    /// <returns>A <see cref="DECIMAL" /> representing the value of the given <see cref="decimal" />.</returns>
    public static implicit operator DECIMAL(decimal value) => new DECIMAL(value);

    [StructLayout(LayoutKind.Explicit)]
    [GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
    public struct _Anonymous1_e__Union
    {
        [FieldOffset(0)]
        public _Anonymous_e__Struct Anonymous;

        [FieldOffset(0)]
        public ushort signscale;

        [GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
        public struct _Anonymous_e__Struct
        {
            public byte scale;

            public byte sign;
        }
    }

    [StructLayout(LayoutKind.Explicit)]
    [GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
    public struct _Anonymous2_e__Union
    {
        [FieldOffset(0)]
        public _Anonymous_e__Struct Anonymous;

        [FieldOffset(0)]
        public ulong Lo64;

        [GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
        public struct _Anonymous_e__Struct
        {
            public uint Lo32;

            public uint Mid32;
        }
    }
}
