using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.Marshalling;
using System.Runtime.Versioning;
using Windows.Win32.Foundation;

namespace Windows.Win32.Graphics.DirectWrite;

[GeneratedComInterface]
[Guid("9C906818-31D7-4FD3-A151-7C5E225DB55A")]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
[SupportedOSPlatform("windows6.1")]
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public unsafe partial interface IDWriteTextFormat
{
    void SetTextAlignment(DWRITE_TEXT_ALIGNMENT textAlignment);

    void SetParagraphAlignment(DWRITE_PARAGRAPH_ALIGNMENT paragraphAlignment);

    void SetWordWrapping(DWRITE_WORD_WRAPPING wordWrapping);

    void SetReadingDirection(DWRITE_READING_DIRECTION readingDirection);

    void SetFlowDirection(DWRITE_FLOW_DIRECTION flowDirection);

    void SetIncrementalTabStop(float incrementalTabStop);

    void SetTrimming(DWRITE_TRIMMING* trimmingOptions, [Optional] IDWriteInlineObject? trimmingSign);

    void SetLineSpacing(DWRITE_LINE_SPACING_METHOD lineSpacingMethod, float lineSpacing, float baseline);

    [PreserveSig]
    DWRITE_TEXT_ALIGNMENT GetTextAlignment();

    [PreserveSig]
    DWRITE_PARAGRAPH_ALIGNMENT GetParagraphAlignment();

    [PreserveSig]
    DWRITE_WORD_WRAPPING GetWordWrapping();

    [PreserveSig]
    DWRITE_READING_DIRECTION GetReadingDirection();

    [PreserveSig]
    DWRITE_FLOW_DIRECTION GetFlowDirection();

    [PreserveSig]
    float GetIncrementalTabStop();

    void GetTrimming(DWRITE_TRIMMING* trimmingOptions, out IDWriteInlineObject? trimmingSign);

    void GetLineSpacing(DWRITE_LINE_SPACING_METHOD* lineSpacingMethod, out float lineSpacing, out float baseline);

    void GetFontCollection(out IDWriteFontCollection fontCollection);

    [PreserveSig]
    uint GetFontFamilyNameLength();

    void GetFontFamilyName(PWSTR fontFamilyName, uint nameSize);

    [PreserveSig]
    DWRITE_FONT_WEIGHT GetFontWeight();

    [PreserveSig]
    DWRITE_FONT_STYLE GetFontStyle();

    [PreserveSig]
    DWRITE_FONT_STRETCH GetFontStretch();

    [PreserveSig]
    float GetFontSize();

    [PreserveSig]
    uint GetLocaleNameLength();

    void GetLocaleName(PWSTR localeName, uint nameSize);
}
