/*
 * Window handle, pixel size and present flags for a window render target, with field order
 * matching the native struct.
 */
using Windows.Win32.Foundation;
using Windows.Win32.Graphics.Direct2D.Common;

namespace Windows.Win32.Graphics.Direct2D;

[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public struct D2D1_HWND_RENDER_TARGET_PROPERTIES
{
    public HWND hwnd;
    public D2D_SIZE_U pixelSize;
    public D2D1_PRESENT_OPTIONS presentOptions;
}
