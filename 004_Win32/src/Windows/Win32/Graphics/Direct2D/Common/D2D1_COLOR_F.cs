/*
 * Float RGBA color whose r, g, b, a field order matches the native struct layout.
 */
namespace Windows.Win32.Graphics.Direct2D.Common;

[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public struct D2D1_COLOR_F
{
    public float r;
    public float g;
    public float b;
    public float a;
}
