/*
 * One gradient stop, holding a position along the gradient and the color at that point.
 */
namespace Windows.Win32.Graphics.Direct2D.Common;

[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public struct D2D1_GRADIENT_STOP
{
    public float position;
    public D2D1_COLOR_F color;
}
