/*
 * Elliptical radial gradient: a center, two radii, and an offset of the gradient origin from the
 * center.
 */
using Windows.Win32.Graphics.Direct2D.Common;

namespace Windows.Win32.Graphics.Direct2D;

[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public struct D2D1_RADIAL_GRADIENT_BRUSH_PROPERTIES
{
    public D2D_POINT_2F center;
    public D2D_POINT_2F gradientOriginOffset;
    public float radiusX;
    public float radiusY;
}
