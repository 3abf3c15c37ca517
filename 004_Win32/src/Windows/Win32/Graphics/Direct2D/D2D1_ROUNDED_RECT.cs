/*
 * Rectangle with rounded corners, where radiusX and radiusY set the radii of the corner ellipses.
 */
using Windows.Win32.Graphics.Direct2D.Common;

namespace Windows.Win32.Graphics.Direct2D;

[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public struct D2D1_ROUNDED_RECT
{
    public D2D_RECT_F rect;
    public float radiusX;
    public float radiusY;
}
