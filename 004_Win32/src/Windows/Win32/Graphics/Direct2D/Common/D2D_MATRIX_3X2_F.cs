/*
 * 3x2 affine transform for Direct2D, stored once and readable through three overlapping views of
 * the same floats. A point (x, y) maps to (x*M11 + y*M21 + M31, x*M12 + y*M22 + M32).
 */
namespace Windows.Win32.Graphics.Direct2D.Common;

[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public partial struct D2D_MATRIX_3X2_F
{
    public D2D_MATRIX_3X2_F._Anonymous_e__Union Anonymous;

    [global::System.Runtime.InteropServices.StructLayout(global::System.Runtime.InteropServices.LayoutKind.Explicit)]
    [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
    public partial struct _Anonymous_e__Union
    {
        /// <summary>
        /// All three views start at offset 0, so writing Scale11 also changes Element11 and what
        /// Values reads.
        /// </summary>
        [global::System.Runtime.InteropServices.FieldOffset(0)]
        public _Anonymous1_e__Struct Anonymous1;

        [global::System.Runtime.InteropServices.FieldOffset(0)]
        public _Anonymous2_e__Struct Anonymous2;

        [global::System.Runtime.InteropServices.FieldOffset(0)]
        public __float_6 Values;

        [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
        public struct _Anonymous1_e__Struct
        {
            /// <summary>
            /// An all-zero matrix, which is the default value, maps every point to (0, 0); the
            /// identity needs Scale11 = Scale22 = 1.
            /// </summary>
            public float Scale11;

            public float Shear12;

            public float Shear21;

            public float Scale22;

            /// <summary>
            /// OffsetX and OffsetY are the translation, aliased with Element31 and Element32. For
            /// example, Scale11 = Scale22 = 2 with OffsetX = 10 maps (3, 4) to (16, 8).
            /// </summary>
            public float OffsetX;

            public float OffsetY;
        }

        [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
        public struct _Anonymous2_e__Struct
        {
            public float Element11;

            public float Element12;

            public float Element21;

            public float Element22;

            public float Element31;

            public float Element32;
        }
    }
}
