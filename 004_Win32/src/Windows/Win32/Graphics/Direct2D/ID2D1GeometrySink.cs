using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.Marshalling;
using System.Runtime.Versioning;
using Windows.Win32.Graphics.Direct2D.Common;

namespace Windows.Win32.Graphics.Direct2D;

[GeneratedComInterface]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
[Guid("2CD9069F-12E2-11DC-9FED-001143A055F9")]
[SupportedOSPlatform("windows6.1")]
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public unsafe partial interface ID2D1GeometrySink : ID2D1SimplifiedGeometrySink
{
    /// <remarks>
    /// <para><see href="https://learn.microsoft.com/windows/win32/api/d2d1/nf-d2d1-id2d1geometrysink-addline#">Learn more about this API from learn.microsoft.com</see>.</para>
    /// </remarks>
    [PreserveSig]
    void AddLine(D2D_POINT_2F point);

    /// <remarks>
    /// <para><see href="https://learn.microsoft.com/windows/win32/api/d2d1/nf-d2d1-id2d1geometrysink-addbezier#">Learn more about this API from learn.microsoft.com</see>.</para>
    /// </remarks>
    [PreserveSig]
    void AddBezier(D2D1_BEZIER_SEGMENT* bezier);

    /// <remarks>
    /// <para><see href="https://learn.microsoft.com/windows/win32/api/d2d1/nf-d2d1-id2d1geometrysink-addquadraticbezier#">Learn more about this API from learn.microsoft.com</see>.</para>
    /// </remarks>
    [PreserveSig]
    void AddQuadraticBezier(D2D1_QUADRATIC_BEZIER_SEGMENT* bezier);

    /// <remarks>
    /// <para><see href="https://learn.microsoft.com/windows/win32/api/d2d1/nf-d2d1-id2d1geometrysink-addquadraticbeziers#">Learn more about this API from learn.microsoft.com</see>.</para>
    /// </remarks>
    [PreserveSig]
    void AddQuadraticBeziers(D2D1_QUADRATIC_BEZIER_SEGMENT* beziers, uint beziersCount);

    /// <remarks>
    /// <para><see href="https://learn.microsoft.com/windows/win32/api/d2d1/nf-d2d1-id2d1geometrysink-addarc#">Learn more about this API from learn.microsoft.com</see>.</para>
    /// </remarks>
    [PreserveSig]
    void AddArc(D2D1_ARC_SEGMENT* arc);
}
