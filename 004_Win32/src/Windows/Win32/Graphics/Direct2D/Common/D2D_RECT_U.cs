/*
 * Unsigned integer rectangle given by its four edges rather than by an origin plus a size.
 */
namespace Windows.Win32.Graphics.Direct2D.Common;

[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public struct D2D_RECT_U
{
    public uint left;
    public uint top;
    public uint right;
    public uint bottom;
}
