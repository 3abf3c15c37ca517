using global::System;
using global::System.CodeDom.Compiler;
using global::System.Drawing;
using global::System.Runtime.CompilerServices;
using global::System.Runtime.InteropServices;
using global::System.Runtime.InteropServices.ComTypes;
using global::System.Runtime.InteropServices.Marshalling;
using global::System.Runtime.Versioning;
using global::Windows.Win32.Foundation;
using global::Windows.Win32.Graphics.Gdi;
using static global::Windows.Win32.PInvokeCore;

namespace Windows.Win32.Graphics.DirectWrite;

[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public struct DWRITE_TRIMMING
{
    public DWRITE_TRIMMING_GRANULARITY granularity;

    public uint delimiter;

    public uint delimiterCount;
}
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public enum DWRITE_TRIMMING_GRANULARITY : int
{
    DWRITE_TRIMMING_GRANULARITY_NONE = 0,
    DWRITE_TRIMMING_GRANULARITY_CHARACTER = 1,
    DWRITE_TRIMMING_GRANULARITY_WORD = 2,
}
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public unsafe struct DWRITE_TYPOGRAPHIC_FEATURES
{
    public DWRITE_FONT_FEATURE* features;

    public uint featureCount;
}
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public struct DWRITE_UNDERLINE
{
    public float width;

    public float thickness;

    public float offset;

    public float runHeight;

    public DWRITE_READING_DIRECTION readingDirection;

    public DWRITE_FLOW_DIRECTION flowDirection;

    public PCWSTR localeName;

    public DWRITE_MEASURING_MODE measuringMode;
}
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public enum DWRITE_WORD_WRAPPING : int
{
    DWRITE_WORD_WRAPPING_WRAP = 0,
    DWRITE_WORD_WRAPPING_NO_WRAP = 1,
    DWRITE_WORD_WRAPPING_EMERGENCY_BREAK = 2,
    DWRITE_WORD_WRAPPING_WHOLE_WORD = 3,
    DWRITE_WORD_WRAPPING_CHARACTER = 4,
}
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
[Guid("5E5A32A3-8DFF-4773-9FF6-0696EAB77267")]
[SupportedOSPlatform("windows6.1")]
[GeneratedComInterface]
[global::System.Runtime.InteropServices.Marshalling.IUnknownDerivedAttribute<BitmapRenderTargetInterfaceType, IBitmapRenderTargetAbi>]
public unsafe partial interface IDWriteBitmapRenderTarget
{
    void DrawGlyphRun(float baselineOriginX, float baselineOriginY, DWRITE_MEASURING_MODE measuringMode, in DWRITE_GLYPH_RUN glyphRun, IDWriteRenderingParams renderingParams, COLORREF textColor, [Optional] RECT* blackBoxRect);

    [MethodImpl(MethodImplOptions.PreserveSig)]
    HDC GetMemoryDC();

    [MethodImpl(MethodImplOptions.PreserveSig)]
    float GetPixelsPerDip();

    void SetPixelsPerDip(float pixelsPerDip);
    void GetCurrentTransform(DWRITE_MATRIX* transform);
    void SetCurrentTransform([Optional] DWRITE_MATRIX* transform);
    void GetSize(SIZE* size);
    void Resize(uint width, uint height);
}
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
[Guid("B859EE5A-D838-4B5B-A2E8-1ADC7D93DB48")]
[SupportedOSPlatform("windows6.1")]
[GeneratedComInterface]
[global::System.Runtime.InteropServices.Marshalling.IUnknownDerivedAttribute<GlyphRunAnalysisUnknownType, IFactoryImplementation2>]
public unsafe partial interface IDWriteFactory
{
    void GetSystemFontCollection(out IDWriteFontCollection fontCollection, BOOL checkForUpdates);
    void CreateCustomFontCollection(IDWriteFontCollectionLoader collectionLoader, void* collectionKey, uint collectionKeySize, out IDWriteFontCollection fontCollection);
    void RegisterFontCollectionLoader(IDWriteFontCollectionLoader fontCollectionLoader);
    void UnregisterFontCollectionLoader(IDWriteFontCollectionLoader fontCollectionLoader);
    void CreateFontFileReference(PCWSTR filePath, [Optional] FILETIME* lastWriteTime, out IDWriteFontFile fontFile);
    void CreateCustomFontFileReference(void* fontFileReferenceKey, uint fontFileReferenceKeySize, IDWriteFontFileLoader fontFileLoader, out IDWriteFontFile fontFile);
    void CreateFontFace(DWRITE_FONT_FACE_TYPE fontFaceType, uint numberOfFiles, [In][MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 1)] IDWriteFontFile[] fontFiles, uint faceIndex, DWRITE_FONT_SIMULATIONS fontFaceSimulationFlags, out IDWriteFontFace fontFace);
    void CreateRenderingParams(out IDWriteRenderingParams renderingParams);
    void CreateMonitorRenderingParams(HMONITOR monitor, out IDWriteRenderingParams renderingParams);
    void CreateCustomRenderingParams(float gamma, float enhancedContrast, float clearTypeLevel, DWRITE_PIXEL_GEOMETRY pixelGeometry, DWRITE_RENDERING_MODE renderingMode, out IDWriteRenderingParams renderingParams);
    void RegisterFontFileLoader(IDWriteFontFileLoader fontFileLoader);
    void UnregisterFontFileLoader(IDWriteFontFileLoader fontFileLoader);
    void CreateTextFormat(PCWSTR fontFamilyName, [Optional] IDWriteFontCollection fontCollection, DWRITE_FONT_WEIGHT fontWeight, DWRITE_FONT_STYLE fontStyle, DWRITE_FONT_STRETCH fontStretch, float fontSize, PCWSTR localeName, out IDWriteTextFormat textFormat);
    void CreateTypography(out IDWriteTypography typography);
    void GetGdiInterop(out IDWriteGdiInterop gdiInterop);
    void CreateTextLayout(PCWSTR @string, uint stringLength, IDWriteTextFormat textFormat, float maxWidth, float maxHeight, out IDWriteTextLayout textLayout);
    void CreateGdiCompatibleTextLayout(PCWSTR @string, uint stringLength, IDWriteTextFormat textFormat, float layoutWidth, float layoutHeight, float pixelsPerDip, [Optional] DWRITE_MATRIX* transform, BOOL useGdiNatural, out IDWriteTextLayout textLayout);
    void CreateEllipsisTrimmingSign(IDWriteTextFormat textFormat, out IDWriteInlineObject trimmingSign);
    void CreateTextAnalyzer(out IDWriteTextAnalyzer textAnalyzer);
    void CreateNumberSubstitution(DWRITE_NUMBER_SUBSTITUTION_METHOD substitutionMethod, PCWSTR localeName, BOOL ignoreUserOverride, out IDWriteNumberSubstitution numberSubstitution);
    void CreateGlyphRunAnalysis(in DWRITE_GLYPH_RUN glyphRun, float pixelsPerDip, [Optional] DWRITE_MATRIX* transform, DWRITE_RENDERING_MODE renderingMode, DWRITE_MEASURING_MODE measuringMode, float baselineOriginX, float baselineOriginY, out IDWriteGlyphRunAnalysis glyphRunAnalysis);
}
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
[Guid("ACD16696-8C14-4F5D-877E-FE3FC1D32737")]
[SupportedOSPlatform("windows6.1")]
[GeneratedComInterface]
[global::System.Runtime.InteropServices.Marshalling.IUnknownDerivedAttribute<FontInterfaceType, IFontImpl>]
public unsafe partial interface IDWriteFont
{
    void GetFontFamily(out IDWriteFontFamily fontFamily);

    [MethodImpl(MethodImplOptions.PreserveSig)]
    DWRITE_FONT_WEIGHT GetWeight();

    [MethodImpl(MethodImplOptions.PreserveSig)]
    DWRITE_FONT_STRETCH GetStretch();

    [MethodImpl(MethodImplOptions.PreserveSig)]
    DWRITE_FONT_STYLE GetStyle();

    [MethodImpl(MethodImplOptions.PreserveSig)]
    BOOL IsSymbolFont();

    void GetFaceNames(out IDWriteLocalizedStrings names);
    void GetInformationalStrings(DWRITE_INFORMATIONAL_STRING_ID informationalStringID, out IDWriteLocalizedStrings informationalStrings, BOOL* exists);

    [MethodImpl(MethodImplOptions.PreserveSig)]
    DWRITE_FONT_SIMULATIONS GetSimulations();

    [MethodImpl(MethodImplOptions.PreserveSig)]
    void GetMetrics(DWRITE_FONT_METRICS* fontMetrics);

    void HasCharacter(uint unicodeValue, BOOL* exists);

    void CreateFontFace(out IDWriteFontFace fontFace);
}
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
[Guid("A84CEE02-3EEA-4EEE-A827-87C1A02A0FCC")]
[SupportedOSPlatform("windows6.1")]
[GeneratedComInterface]
[global::System.Runtime.InteropServices.Marshalling.IUnknownDerivedAttribute<FontCollectionInterfaceType, IFontCollectionImpl>]
public unsafe partial interface IDWriteFontCollection
{
    [MethodImpl(MethodImplOptions.PreserveSig)]
    uint GetFontFamilyCount();

    void GetFontFamily(uint index, out IDWriteFontFamily fontFamily);
    void FindFamilyName(PCWSTR familyName, out uint index, BOOL* exists);
    void GetFontFromFontFace(IDWriteFontFace fontFace, out IDWriteFont font);
}
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
[Guid("CCA920E4-52F0-492B-BFA8-29C72EE0A468")]
[SupportedOSPlatform("windows6.1")]
[GeneratedComInterface]
[global::System.Runtime.InteropServices.Marshalling.IUnknownDerivedAttribute<AlternateInterfaceType, IDWriteFontCollectionLoaderCastable>]
public unsafe partial interface IDWriteFontCollectionLoader
{
    void CreateEnumeratorFromKey(IDWriteFactory factory, void* collectionKey, uint collectionKeySize, out IDWriteFontFileEnumerator fontFileEnumerator);
}
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
[Guid("5F49804D-7024-4D43-BFA9-D25984F53849")]
[SupportedOSPlatform("windows6.1")]
[GeneratedComInterface]
[global::System.Runtime.InteropServices.Marshalling.IUnknownDerivedAttribute<FontFaceInterfaceType, IFontFaceImplementation>]
public unsafe partial interface IDWriteFontFace
{
    [MethodImpl(MethodImplOptions.PreserveSig)]
    DWRITE_FONT_FACE_TYPE GetType();

    void GetFiles(ref uint numberOfFiles, [Optional] out IDWriteFontFile_unmanaged* fontFiles);

    [MethodImpl(MethodImplOptions.PreserveSig)]
    uint GetIndex();

    [MethodImpl(MethodImplOptions.PreserveSig)]
    DWRITE_FONT_SIMULATIONS GetSimulations();

    [MethodImpl(MethodImplOptions.PreserveSig)]
    BOOL IsSymbolFont();

    [MethodImpl(MethodImplOptions.PreserveSig)]
    void GetMetrics(DWRITE_FONT_METRICS* fontFaceMetrics);

    [MethodImpl(MethodImplOptions.PreserveSig)]
    ushort GetGlyphCount();

    void GetDesignGlyphMetrics([In][MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 1)] ushort[] glyphIndices, uint glyphCount, DWRITE_GLYPH_METRICS* glyphMetrics, BOOL isSideways);

    void GetGlyphIndices([In][MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 1)] uint[] codePoints, uint codePointCount, [Out][MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 1)] ushort[] glyphIndices);

    void TryGetFontTable(uint openTypeTableTag, void** tableData, out uint tableSize, void** tableContext, BOOL* exists);

    [MethodImpl(MethodImplOptions.PreserveSig)]
    void ReleaseFontTable(void* tableContext);

    void GetGlyphRunOutline(float emSize, [In][MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 4)] ushort[] glyphIndices, [Optional] float* glyphAdvances, [Optional] DWRITE_GLYPH_OFFSET* glyphOffsets, uint glyphCount, BOOL isSideways, BOOL isRightToLeft, global::Windows.Win32.Graphics.Direct2D.Common.ID2D1SimplifiedGeometrySink geometrySink);
    void GetRecommendedRenderingMode(float emSize, float pixelsPerDip, DWRITE_MEASURING_MODE measuringMode, IDWriteRenderingParams renderingParams, DWRITE_RENDERING_MODE* renderingMode);
    void GetGdiCompatibleMetrics(float emSize, float pixelsPerDip, [Optional] DWRITE_MATRIX* transform, DWRITE_FONT_METRICS* fontFaceMetrics);
    void GetGdiCompatibleGlyphMetrics(float emSize, float pixelsPerDip, [Optional] DWRITE_MATRIX* transform, BOOL useGdiNatural, [In][MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 5)] ushort[] glyphIndices, uint glyphCount, DWRITE_GLYPH_METRICS* glyphMetrics, BOOL isSideways);
}
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
[Guid("739D886A-CEF5-47DC-8769-1A8B41BEBBB0")]
[SupportedOSPlatform("windows6.1")]
[GeneratedComInterface]
[global::System.Runtime.InteropServices.Marshalling.IUnknownDerivedAttribute<FontFileInterfaceType, IDWriteFontFileCastable>]
public unsafe partial interface IDWriteFontFile
{
    void GetReferenceKey(void** fontFileReferenceKey, out uint fontFileReferenceKeySize);
    void GetLoader(out IDWriteFontFileLoader fontFileLoader);
    void Analyze(BOOL* isSupportedFontType, DWRITE_FONT_FILE_TYPE* fontFileType, [Optional] DWRITE_FONT_FACE_TYPE* fontFaceType, out uint numberOfFaces);
}
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
[Guid("72755049-5FF7-435D-8348-4BE97CFA6C7C")]
[SupportedOSPlatform("windows6.1")]
[GeneratedComInterface]
[global::System.Runtime.InteropServices.Marshalling.IUnknownDerivedAttribute<FontFileEnumeratorInterfaceType, IFontFileEnumeratorAbi>]
public unsafe partial interface IDWriteFontFileEnumerator
{
    void MoveNext(BOOL* hasCurrentFile);
    void GetCurrentFontFile(out IDWriteFontFile fontFile);
}
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
[Guid("727CAD4E-D6AF-4C9E-8A08-D695B11CAA49")]
[SupportedOSPlatform("windows6.1")]
[GeneratedComInterface]
[global::System.Runtime.InteropServices.Marshalling.IUnknownDerivedAttribute<FontFileLoaderInterfaceType, IDWriteFontFileLoaderCastable>]
public unsafe partial interface IDWriteFontFileLoader
{
    void CreateStreamFromKey(void* fontFileReferenceKey, uint fontFileReferenceKeySize, out IDWriteFontFileStream fontFileStream);
}
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
[Guid("6D4865FE-0AB8-4D91-8F62-5DD6BE34A3E0")]
[SupportedOSPlatform("windows6.1")]
[GeneratedComInterface]
[global::System.Runtime.InteropServices.Marshalling.IUnknownDerivedAttribute<OpaqueInterfaceType, IOpaqueImplementation>]
public unsafe partial interface IDWriteFontFileStream
{
    void ReadFileFragment(void** fragmentStart, ulong fileOffset, ulong fragmentSize, void** fragmentContext);

    [MethodImpl(MethodImplOptions.PreserveSig)]
    void ReleaseFileFragment(void* fragmentContext);

    void GetFileSize(out ulong fileSize);
    void GetLastWriteTime(out ulong lastWriteTime);
}
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
[Guid("1A0D8438-1D97-4EC1-AEF9-A2FB86ED6ACB")]
[SupportedOSPlatform("windows6.1")]
[GeneratedComInterface]
[global::System.Runtime.InteropServices.Marshalling.IUnknownDerivedAttribute<FontListInterfaceType, IFontListImpl>]
public unsafe partial interface IDWriteFontList
{
    void GetFontCollection(out IDWriteFontCollection fontCollection);

    [MethodImpl(MethodImplOptions.PreserveSig)]
    uint GetFontCount();

    void GetFont(uint index, out IDWriteFont font);
}
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
[Guid("1EDD9491-9853-4299-898F-6432983B6F3A")]
[SupportedOSPlatform("windows6.1")]
[GeneratedComInterface]
[global::System.Runtime.InteropServices.Marshalling.IUnknownDerivedAttribute<GdiInteropInterfaceType, IGdiInteropAbi>]
public unsafe partial interface IDWriteGdiInterop
{
    void CreateFontFromLOGFONT(LOGFONTW* logFont, out IDWriteFont font);
    void ConvertFontToLOGFONT(IDWriteFont font, LOGFONTW* logFont, BOOL* isSystemFont);
    void ConvertFontFaceToLOGFONT(IDWriteFontFace font, LOGFONTW* logFont);
    void CreateFontFaceFromHdc(HDC hdc, out IDWriteFontFace fontFace);
    void CreateBitmapRenderTarget([Optional] HDC hdc, uint width, uint height, out IDWriteBitmapRenderTarget renderTarget);
}
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
[Guid("7D97DBF7-E085-42D4-81E3-6A883BDED118")]
[SupportedOSPlatform("windows6.1")]
[GeneratedComInterface]
[global::System.Runtime.InteropServices.Marshalling.IUnknownDerivedAttribute<TextAnalyzerUnknownType, IGlyphRunAnalysisImplementation>]
public unsafe partial interface IDWriteGlyphRunAnalysis
{
    void GetAlphaTextureBounds(DWRITE_TEXTURE_TYPE textureType, RECT* textureBounds);
    void CreateAlphaTexture(DWRITE_TEXTURE_TYPE textureType, RECT* textureBounds, out byte alphaValues, uint bufferSize);
    void GetAlphaBlendParams(IDWriteRenderingParams renderingParams, out float blendGamma, out float blendEnhancedContrast, out float blendClearTypeLevel);
}
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
[Guid("8339FDE3-106F-47AB-8373-1C6295EB10B3")]
[SupportedOSPlatform("windows6.1")]
[GeneratedComInterface]
[global::System.Runtime.InteropServices.Marshalling.IUnknownDerivedAttribute<InlineObjectInterfaceType, IInlineObjectCallbacks>]
public unsafe partial interface IDWriteInlineObject
{
    void Draw([Optional] void* clientDrawingContext, IDWriteTextRenderer renderer, float originX, float originY, BOOL isSideways, BOOL isRightToLeft, [Optional][MarshalAs(UnmanagedType.Interface)] object clientDrawingEffect);
    void GetMetrics(DWRITE_INLINE_OBJECT_METRICS* metrics);
    void GetOverhangMetrics(DWRITE_OVERHANG_METRICS* overhangs);
    void GetBreakConditions(DWRITE_BREAK_CONDITION* breakConditionBefore, DWRITE_BREAK_CONDITION* breakConditionAfter);
}
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
[Guid("08256209-099A-4B34-B86D-C22B110E7771")]
[SupportedOSPlatform("windows6.1")]
[GeneratedComInterface]
[global::System.Runtime.InteropServices.Marshalling.IUnknownDerivedAttribute<LocalizedStringsInterfaceType, ILocalizedStringsImpl>]
public unsafe partial interface IDWriteLocalizedStrings
{
    [MethodImpl(MethodImplOptions.PreserveSig)]
    uint GetCount();

    void FindLocaleName(PCWSTR localeName, out uint index, BOOL* exists);
    void GetLocaleNameLength(uint index, out uint length);
    void GetLocaleName(uint index, PWSTR localeName, uint size);
    void GetStringLength(uint index, out uint length);
    void GetString(uint index, PWSTR stringBuffer, uint size);
}
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
[Guid("EAF3A2DA-ECF4-4D24-B644-B34F6842024B")]
[SupportedOSPlatform("windows6.1")]
[GeneratedComInterface]
[global::System.Runtime.InteropServices.Marshalling.IUnknownDerivedAttribute<PixelSnappingInterfaceType, IPixelSnappingImplementation>]
public unsafe partial interface IDWritePixelSnapping
{
    void IsPixelSnappingDisabled([Optional] void* clientDrawingContext, BOOL* isDisabled);
    void GetCurrentTransform([Optional] void* clientDrawingContext, DWRITE_MATRIX* transform);
    void GetPixelsPerDip([Optional] void* clientDrawingContext, out float pixelsPerDip);
}
