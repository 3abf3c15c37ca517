/*
 * Pairs a DXGI surface format with an alpha mode to describe pixels for bitmaps and render
 * targets.
 */
using Windows.Win32.Graphics.Dxgi.Common;

namespace Windows.Win32.Graphics.Direct2D.Common;

[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public struct D2D1_PIXEL_FORMAT
{
    public DXGI_FORMAT format;
    public D2D1_ALPHA_MODE alphaMode;
}
