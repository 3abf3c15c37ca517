/*
 * Arc drawn from the current point to point; size holds the radii and rotationAngle the rotation
 * in degrees, while the two enums choose among the candidate arcs.
 */
using Windows.Win32.Graphics.Direct2D.Common;

namespace Windows.Win32.Graphics.Direct2D;

[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public struct D2D1_ARC_SEGMENT
{
    public D2D_POINT_2F point;
    public D2D_SIZE_F size;
    public float rotationAngle;
    public D2D1_SWEEP_DIRECTION sweepDirection;
    public D2D1_ARC_SIZE arcSize;
}
