using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.Marshalling;
using System.Runtime.Versioning;
using Windows.Win32.Foundation;

namespace Windows.Win32.Graphics.DirectWrite;

[GeneratedComInterface]
[Guid("2F0DA53A-2ADD-47CD-82EE-D9EC34688E75")]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
[SupportedOSPlatform("windows6.1")]
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public partial interface IDWriteRenderingParams
{
    [PreserveSig]
    float GetGamma();

    [PreserveSig]
    float GetEnhancedContrast();

    [PreserveSig]
    float GetClearTypeLevel();

    [PreserveSig]
    DWRITE_PIXEL_GEOMETRY GetPixelGeometry();

    [PreserveSig]
    DWRITE_RENDERING_MODE GetRenderingMode();
}
