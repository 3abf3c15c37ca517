using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.Marshalling;
using System.Runtime.Versioning;
using Windows.Win32.Foundation;

namespace Windows.Win32.Graphics.DirectWrite;

[GeneratedComInterface]
[Guid("688E1A58-5094-47C8-ADC8-FBCEA60AE92B")]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
[SupportedOSPlatform("windows6.1")]
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public unsafe partial interface IDWriteTextAnalysisSource
{
    void GetTextAtPosition(uint textPosition, ushort** textString, out uint textLength);

    void GetTextBeforePosition(uint textPosition, ushort** textString, out uint textLength);

    [PreserveSig]
    DWRITE_READING_DIRECTION GetParagraphReadingDirection();

    void GetLocaleName(uint textPosition, out uint textLength, ushort** localeName);

    void GetNumberSubstitution(uint textPosition, out uint textLength, out IDWriteNumberSubstitution? numberSubstitution);
}
