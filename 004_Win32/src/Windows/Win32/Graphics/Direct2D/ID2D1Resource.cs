/*
 * COM base interface shared by Direct2D resources, exposing the factory that created them; its
 * Guid is the interface ID used to query for it.
 */
namespace Windows.Win32.Graphics.Direct2D;

[global::System.Runtime.InteropServices.Marshalling.GeneratedComInterface]
[global::System.Runtime.InteropServices.Guid("2CD90691-12E2-11DC-9FED-001143A055F9")]
[global::System.Runtime.InteropServices.InterfaceType(global::System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
[global::System.Runtime.Versioning.SupportedOSPlatform("windows6.1")]
[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public partial interface ID2D1Resource
{
    /// <summary>
    /// PreserveSig on a void method means no HRESULT is checked, so this call raises no exception
    /// from one.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    void GetFactory(out global::Windows.Win32.Graphics.Direct2D.ID2D1Factory factory);
}
