/*
 * Opacity and transform applied to a brush; the transform uses the D2D_MATRIX_3X2_F layout.
 */
using Windows.Win32.Graphics.Direct2D.Common;

namespace Windows.Win32.Graphics.Direct2D;

[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public struct D2D1_BRUSH_PROPERTIES
{
    public float opacity;
    public D2D_MATRIX_3X2_F transform;
}
