using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.Marshalling;
using System.Runtime.Versioning;

namespace Windows.Win32.Graphics.DirectWrite;

[GeneratedComInterface]
[Guid("55F1112B-1DC2-4B3C-9541-F46894ED85B6")]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
[SupportedOSPlatform("windows6.1")]
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public unsafe partial interface IDWriteTypography
{
    void AddFontFeature(DWRITE_FONT_FEATURE fontFeature);

    [PreserveSig]
    uint GetFontFeatureCount();

    void GetFontFeature(uint fontFeatureIndex, DWRITE_FONT_FEATURE* fontFeature);
}
