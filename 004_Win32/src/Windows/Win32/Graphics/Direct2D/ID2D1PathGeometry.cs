using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.Marshalling;
using System.Runtime.Versioning;

namespace Windows.Win32.Graphics.Direct2D;

[GeneratedComInterface]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
[Guid("2CD906A5-12E2-11DC-9FED-001143A055F9")]
[SupportedOSPlatform("windows6.1")]
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public unsafe partial interface ID2D1PathGeometry : ID2D1Geometry
{
    /// <remarks>
    /// <para><see href="https://learn.microsoft.com/windows/win32/api/d2d1/nf-d2d1-id2d1pathgeometry-open#">Learn more about this API from learn.microsoft.com</see>.</para>
    /// </remarks>
    void Open(out ID2D1GeometrySink geometrySink);

    /// <remarks>
    /// <para><see href="https://learn.microsoft.com/windows/win32/api/d2d1/nf-d2d1-id2d1pathgeometry-stream#">Learn more about this API from learn.microsoft.com</see>.</para>
    /// </remarks>
    void Stream(ID2D1GeometrySink geometrySink);

    /// <remarks>
    /// <para><see href="https://learn.microsoft.com/windows/win32/api/d2d1/nf-d2d1-id2d1pathgeometry-getsegmentcount#">Learn more about this API from learn.microsoft.com</see>.</para>
    /// </remarks>
    void GetSegmentCount(out uint count);

    /// <remarks>
    /// <para><see href="https://learn.microsoft.com/windows/win32/api/d2d1/nf-d2d1-id2d1pathgeometry-getfigurecount#">Learn more about this API from learn.microsoft.com</see>.</para>
    /// </remarks>
    void GetFigureCount(out uint count);
}
