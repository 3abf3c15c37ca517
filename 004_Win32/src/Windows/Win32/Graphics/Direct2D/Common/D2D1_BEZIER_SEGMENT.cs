/*
 * Cubic Bézier drawn from the current point, where point1 and point2 are control points and point3
 * is the end point.
 */
namespace Windows.Win32.Graphics.Direct2D.Common;

[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public struct D2D1_BEZIER_SEGMENT
{
    public D2D_POINT_2F point1;
    public D2D_POINT_2F point2;
    public D2D_POINT_2F point3;
}
