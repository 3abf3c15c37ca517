/*
 * Point with unsigned integer coordinates, so it cannot express negative positions.
 */
namespace Windows.Win32.Graphics.Direct2D.Common;

[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public struct D2D_POINT_2U
{
    public uint x;
    public uint y;
}
