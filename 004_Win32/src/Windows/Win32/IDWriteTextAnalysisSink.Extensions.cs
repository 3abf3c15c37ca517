namespace Windows.Win32;

/// <summary>
/// These sink helpers pin an analysis struct or a breakpoint span before handing it to the native
/// sink.
/// </summary>
[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
/// <summary>Provides extension methods for working with COM interfaces and structs.</summary>
public static class Graphics_DirectWrite_IDWriteTextAnalysisSink_Extensions
{
    /// <summary>Provides the resulting text script analysis for a range of text.</summary>
    /// <param name="this">The COM object to act on.</param>
    /// <param name="textPosition">The starting text position of this result.</param>
    /// <param name="textLength">The number of text positions in this result.</param>
    /// <param name="scriptAnalysis">The resulting script analysis for the text range.</param>
    public static unsafe void SetScriptAnalysis(this Windows.Win32.Graphics.DirectWrite.IDWriteTextAnalysisSink @this, uint textPosition, uint textLength, in Windows.Win32.Graphics.DirectWrite.DWRITE_SCRIPT_ANALYSIS scriptAnalysis)
    {
        fixed (Windows.Win32.Graphics.DirectWrite.DWRITE_SCRIPT_ANALYSIS* pscriptAnalysis = &scriptAnalysis)
        {
            @this.SetScriptAnalysis(textPosition, textLength, pscriptAnalysis);
        }
    }

    /// <summary>Provides the resulting line breakpoints for a range of text.</summary>
    /// <param name="this">The COM object to act on.</param>
    /// <param name="textPosition">The starting text position of this result.</param>
    /// <param name="lineBreakpoints">Breakpoint values for the text range. The breakpoints represent line-wrapping boundaries.</param>
    [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
    public static unsafe void SetLineBreakpoints(this Windows.Win32.Graphics.DirectWrite.IDWriteTextAnalysisSink @this, uint textPosition, global::System.ReadOnlySpan<Windows.Win32.Graphics.DirectWrite.DWRITE_LINE_BREAKPOINT> lineBreakpoints)
    {
        // An empty span gives a null pointer and a count of 0. The count is passed before the
        // pointer, matching the order of the native signature.
        fixed (Windows.Win32.Graphics.DirectWrite.DWRITE_LINE_BREAKPOINT* plineBreakpoints = &lineBreakpoints.GetPinnableReference())
        {
            @this.SetLineBreakpoints(textPosition, (uint)lineBreakpoints.Length, plineBreakpoints);
        }
    }
}
