/*
 * Three corner points of a triangle, in the form delivered to ID2D1TessellationSink.AddTriangles.
 */
using Windows.Win32.Graphics.Direct2D.Common;

namespace Windows.Win32.Graphics.Direct2D;

[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public struct D2D1_TRIANGLE
{
    public D2D_POINT_2F point1;
    public D2D_POINT_2F point2;
    public D2D_POINT_2F point3;
}
