using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.Marshalling;
using System.Runtime.Versioning;
using Windows.Win32.Foundation;

namespace Windows.Win32.Graphics.DirectWrite;

[GeneratedComInterface]
[Guid("5810CD44-0CA0-4701-B3FA-BEC5182AE4F6")]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
[SupportedOSPlatform("windows6.1")]
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public unsafe partial interface IDWriteTextAnalysisSink
{
    void SetScriptAnalysis(uint textPosition, uint textLength, DWRITE_SCRIPT_ANALYSIS* scriptAnalysis);

    void SetLineBreakpoints(uint textPosition, uint textLength, DWRITE_LINE_BREAKPOINT* lineBreakpoints);

    void SetBidiLevel(uint textPosition, uint textLength, byte explicitLevel, byte resolvedLevel);

    void SetNumberSubstitution(uint textPosition, uint textLength, IDWriteNumberSubstitution? numberSubstitution);
}
