using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.Marshalling;
using System.Runtime.Versioning;
using Windows.Win32.Foundation;

namespace Windows.Win32.Graphics.DirectWrite;

[GeneratedComInterface]
[Guid("B7E6163E-7F46-43B4-84B3-E4E6249C365D")]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
[SupportedOSPlatform("windows6.1")]
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public unsafe partial interface IDWriteTextAnalyzer
{
    void AnalyzeScript(IDWriteTextAnalysisSource? analysisSource, uint textPosition, uint textLength, IDWriteTextAnalysisSink? analysisSink);

    void AnalyzeBidi(IDWriteTextAnalysisSource? analysisSource, uint textPosition, uint textLength, IDWriteTextAnalysisSink? analysisSink);

    void AnalyzeNumberSubstitution(IDWriteTextAnalysisSource? analysisSource, uint textPosition, uint textLength, IDWriteTextAnalysisSink? analysisSink);

    void AnalyzeLineBreakpoints(IDWriteTextAnalysisSource? analysisSource, uint textPosition, uint textLength, IDWriteTextAnalysisSink? analysisSink);

    void GetGlyphs(
        PCWSTR textString,
        uint textLength,
        IDWriteFontFace fontFace,
        BOOL isSideways,
        BOOL isRightToLeft,
        DWRITE_SCRIPT_ANALYSIS* scriptAnalysis,
        [Optional] PCWSTR localeName,
        [Optional] IDWriteNumberSubstitution? numberSubstitution,
        [Optional] DWRITE_TYPOGRAPHIC_FEATURES** features,
        [Optional] uint* featureRangeLengths,
        uint featureRanges,
        uint maxGlyphCount,
        [Out, MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 1)] ushort[] clusterMap,
        DWRITE_SHAPING_TEXT_PROPERTIES* textProps,
        [Out, MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 11)] ushort[] glyphIndices,
        DWRITE_SHAPING_GLYPH_PROPERTIES* glyphProps,
        out uint actualGlyphCount
    );

    void GetGlyphPlacements(
        PCWSTR textString,
        [In, MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 3)] ushort[] clusterMap,
        DWRITE_SHAPING_TEXT_PROPERTIES* textProps,
        uint textLength,
        [In, MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 6)] ushort[] glyphIndices,
        DWRITE_SHAPING_GLYPH_PROPERTIES* glyphProps,
        uint glyphCount,
        IDWriteFontFace fontFace,
        float fontEmSize,
        BOOL isSideways,
        BOOL isRightToLeft,
        DWRITE_SCRIPT_ANALYSIS* scriptAnalysis,
        [Optional] PCWSTR localeName,
        [Optional] DWRITE_TYPOGRAPHIC_FEATURES** features,
        [Optional] uint* featureRangeLengths,
        uint featureRanges,
        [Out, MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 6)] float[] glyphAdvances,
        DWRITE_GLYPH_OFFSET* glyphOffsets
    );

    void GetGdiCompatibleGlyphPlacements(
        PCWSTR textString,
        [In, MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 3)] ushort[] clusterMap,
        DWRITE_SHAPING_TEXT_PROPERTIES* textProps,
        uint textLength,
        [In, MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 6)] ushort[] glyphIndices,
        DWRITE_SHAPING_GLYPH_PROPERTIES* glyphProps,
        uint glyphCount,
        IDWriteFontFace fontFace,
        float fontEmSize,
        float pixelsPerDip,
        [Optional] DWRITE_MATRIX* transform,
        BOOL useGdiNatural,
        BOOL isSideways,
        BOOL isRightToLeft,
        DWRITE_SCRIPT_ANALYSIS* scriptAnalysis,
        [Optional] PCWSTR localeName,
        [Optional] DWRITE_TYPOGRAPHIC_FEATURES** features,
        [Optional] uint* featureRangeLengths,
        uint featureRanges,
        [Out, MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 6)] float[] glyphAdvances,
        DWRITE_GLYPH_OFFSET* glyphOffsets
    );
}
