using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.Marshalling;
using System.Runtime.Versioning;
using Windows.Win32.Graphics.Direct2D.Common;

namespace Windows.Win32.Graphics.Direct2D;

[GeneratedComInterface]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
[Guid("2CD906BB-12E2-11DC-9FED-001143A055F9")]
[SupportedOSPlatform("windows6.1")]
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public unsafe partial interface ID2D1TransformedGeometry : ID2D1Geometry
{
    /// <remarks>
    /// <para><see href="https://learn.microsoft.com/windows/win32/api/d2d1/nf-d2d1-id2d1transformedgeometry-getsourcegeometry#">Learn more about this API from learn.microsoft.com</see>.</para>
    /// </remarks>
    [PreserveSig]
    void GetSourceGeometry(out ID2D1Geometry sourceGeometry);

    /// <remarks>
    /// <para><see href="https://learn.microsoft.com/windows/win32/api/d2d1/nf-d2d1-id2d1transformedgeometry-gettransform#">Learn more about this API from learn.microsoft.com</see>.</para>
    /// </remarks>
    [PreserveSig]
    void GetTransform(D2D_MATRIX_3X2_F* transform);
}
