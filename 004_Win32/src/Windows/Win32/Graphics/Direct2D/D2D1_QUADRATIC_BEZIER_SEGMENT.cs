/*
 * Quadratic Bézier drawn from the current point, where point1 is the control point and point2 is
 * the end point.
 */
using Windows.Win32.Graphics.Direct2D.Common;

namespace Windows.Win32.Graphics.Direct2D;

[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public struct D2D1_QUADRATIC_BEZIER_SEGMENT
{
    public D2D_POINT_2F point1;
    public D2D_POINT_2F point2;
}
