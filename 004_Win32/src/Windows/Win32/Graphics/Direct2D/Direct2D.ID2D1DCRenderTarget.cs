using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.Marshalling;
using System.Runtime.Versioning;
using Windows.Win32.Foundation;
using Windows.Win32.Graphics.Gdi;

namespace Windows.Win32.Graphics.Direct2D;

[Guid("1C51BC64-DE61-46FD-9899-63A5D8F03950")]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
[GeneratedComInterface]
[SupportedOSPlatform("windows6.1")]
[GeneratedCodeAttribute("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public unsafe partial interface ID2D1DCRenderTarget : ID2D1RenderTarget
{
    void BindDC(HDC hDC, RECT* pSubRect);
}
