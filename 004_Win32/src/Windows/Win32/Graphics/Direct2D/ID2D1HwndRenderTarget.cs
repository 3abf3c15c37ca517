/*
 * Declares the COM interface for a render target bound to a window, adding window-state, resize
 * and handle queries on top of ID2D1RenderTarget.
 */
using Windows.Win32.Foundation;

namespace Windows.Win32.Graphics.Direct2D;

[global::System.Runtime.InteropServices.Marshalling.GeneratedComInterface, global::System.Runtime.InteropServices.Guid("2CD90698-12E2-11DC-9FED-001143A055F9"), global::System.Runtime.InteropServices.InterfaceType(global::System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
[global::System.Runtime.Versioning.SupportedOSPlatform("windows6.1")]
[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public partial interface ID2D1HwndRenderTarget : ID2D1RenderTarget
{
    /// <summary>
    /// PreserveSig returns the window state value directly instead of treating it as an HRESULT.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    D2D1_WINDOW_STATE CheckWindowState();
    /// <summary>
    /// A failing HRESULT surfaces as an exception; pixelSize must point to a valid size.
    /// </summary>
    unsafe void Resize(Common.D2D_SIZE_U* pixelSize);
    /// <summary>
    /// The window handle is returned as is.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    HWND GetHwnd();
}
