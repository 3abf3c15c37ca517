/*
 * Point with float x and y coordinates, used by the geometry and brush structs.
 */
namespace Windows.Win32.Graphics.Direct2D.Common;

[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public struct D2D_POINT_2F
{
    public float x;
    public float y;
}
