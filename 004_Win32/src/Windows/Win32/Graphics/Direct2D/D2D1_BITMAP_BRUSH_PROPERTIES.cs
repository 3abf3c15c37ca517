/*
 * How a bitmap brush extends beyond the bitmap on each axis, and how it samples pixels.
 */
namespace Windows.Win32.Graphics.Direct2D;

[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public struct D2D1_BITMAP_BRUSH_PROPERTIES
{
    public D2D1_EXTEND_MODE extendModeX;
    public D2D1_EXTEND_MODE extendModeY;
    public D2D1_BITMAP_INTERPOLATION_MODE interpolationMode;
}
