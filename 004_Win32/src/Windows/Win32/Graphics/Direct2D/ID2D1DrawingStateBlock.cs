using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.Marshalling;
using System.Runtime.Versioning;
using Windows.Win32.Graphics.DirectWrite;

namespace Windows.Win32.Graphics.Direct2D;

[GeneratedComInterface]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
[Guid("28506E39-EBF6-46A1-BB47-FD85565AB957")]
[SupportedOSPlatform("windows6.1")]
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public unsafe partial interface ID2D1DrawingStateBlock : ID2D1Resource
{
    /// <remarks>
    /// <para><see href="https://learn.microsoft.com/windows/win32/api/d2d1/nf-d2d1-id2d1drawingstateblock-getdescription#">Learn more about this API from learn.microsoft.com</see>.</para>
    /// </remarks>
    [PreserveSig]
    void GetDescription(D2D1_DRAWING_STATE_DESCRIPTION* stateDescription);

    /// <remarks>
    /// <para><see href="https://learn.microsoft.com/windows/win32/api/d2d1/nf-d2d1-id2d1drawingstateblock-setdescription#">Learn more about this API from learn.microsoft.com</see>.</para>
    /// </remarks>
    [PreserveSig]
    void SetDescription(D2D1_DRAWING_STATE_DESCRIPTION* stateDescription);

    /// <remarks>
    /// <para><see href="https://learn.microsoft.com/windows/win32/api/d2d1/nf-d2d1-id2d1drawingstateblock-settextrenderingparams#">Learn more about this API from learn.microsoft.com</see>.</para>
    /// </remarks>
    [PreserveSig]
    void SetTextRenderingParams([Optional] IDWriteRenderingParams textRenderingParams);

    /// <remarks>
    /// <para><see href="https://learn.microsoft.com/windows/win32/api/d2d1/nf-d2d1-id2d1drawingstateblock-gettextrenderingparams#">Learn more about this API from learn.microsoft.com</see>.</para>
    /// </remarks>
    [PreserveSig]
    void GetTextRenderingParams(out IDWriteRenderingParams textRenderingParams);
}
