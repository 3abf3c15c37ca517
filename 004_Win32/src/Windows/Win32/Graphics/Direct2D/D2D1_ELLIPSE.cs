/*
 * Ellipse given by its center point and separate x and y radii, in native field order.
 */
using Windows.Win32.Graphics.Direct2D.Common;

namespace Windows.Win32.Graphics.Direct2D;

[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public struct D2D1_ELLIPSE
{
    public D2D_POINT_2F point;
    public float radiusX;
    public float radiusY;
}
