/*
 * Callback interface that receives, batch by batch, the triangles produced by tessellating a
 * geometry, followed by a final Close.
 */
namespace Windows.Win32.Graphics.Direct2D;

[global::System.Runtime.InteropServices.Marshalling.GeneratedComInterface]
[global::System.Runtime.InteropServices.Guid("2CD906C1-12E2-11DC-9FED-001143A055F9")]
[global::System.Runtime.InteropServices.InterfaceType(global::System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
[global::System.Runtime.Versioning.SupportedOSPlatform("windows6.1")]
[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public partial interface ID2D1TessellationSink
{
    /// <summary>
    /// triangles points to trianglesCount consecutive D2D1_TRIANGLE values; nothing is returned, so
    /// no failure is reported from this call.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    unsafe void AddTriangles(global::Windows.Win32.Graphics.Direct2D.D2D1_TRIANGLE* triangles, uint trianglesCount);

    /// <summary>
    /// Without PreserveSig, a failing HRESULT from Close surfaces as an exception.
    /// </summary>
    void Close();
}
