/*
 * Start and end points of a linear gradient's axis, in brush space.
 */
using Windows.Win32.Graphics.Direct2D.Common;

namespace Windows.Win32.Graphics.Direct2D;

[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public struct D2D1_LINEAR_GRADIENT_BRUSH_PROPERTIES
{
    public D2D_POINT_2F startPoint;
    public D2D_POINT_2F endPoint;
}
