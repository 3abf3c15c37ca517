/*
 * Width and height as unsigned integers, such as a pixel size.
 */
namespace Windows.Win32.Graphics.Direct2D.Common;

[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public struct D2D_SIZE_U
{
    public uint width;
    public uint height;
}
