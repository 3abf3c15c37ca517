using System;
using System.Buffers;
using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Windows.Win32.Foundation;

namespace Windows.Win32;

[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public static class Graphics_DirectWrite_IDWriteTextLayout_Extensions
{
    public static unsafe void SetTrimming(this Windows.Win32.Graphics.DirectWrite.IDWriteTextLayout @this, in Windows.Win32.Graphics.DirectWrite.DWRITE_TRIMMING trimmingOptions, [Optional] Windows.Win32.Graphics.DirectWrite.IDWriteInlineObject trimmingSign)
    {
        fixed (global::Windows.Win32.Graphics.DirectWrite.DWRITE_TRIMMING* pTrimmingOptions = &trimmingOptions)
            @this.SetTrimming(pTrimmingOptions, trimmingSign);
    }

    public static unsafe void GetTrimming(this Windows.Win32.Graphics.DirectWrite.IDWriteTextLayout @this, out Windows.Win32.Graphics.DirectWrite.DWRITE_TRIMMING trimmingOptions, out Windows.Win32.Graphics.DirectWrite.IDWriteInlineObject trimmingSign)
    {
        fixed (global::Windows.Win32.Graphics.DirectWrite.DWRITE_TRIMMING* pTrimmingOptions = &trimmingOptions)
            @this.GetTrimming(pTrimmingOptions, out trimmingSign);
    }

    public static unsafe void GetLineSpacing(this Windows.Win32.Graphics.DirectWrite.IDWriteTextLayout @this, out Windows.Win32.Graphics.DirectWrite.DWRITE_LINE_SPACING_METHOD lineSpacingMethod, out float lineSpacing, out float baseline)
    {
        fixed (global::Windows.Win32.Graphics.DirectWrite.DWRITE_LINE_SPACING_METHOD* pLineSpacingMethod = &lineSpacingMethod)
            @this.GetLineSpacing(pLineSpacingMethod, out lineSpacing, out baseline);
    }

    [OverloadResolutionPriority(1)]
    public static unsafe void GetFontFamilyName(this Windows.Win32.Graphics.DirectWrite.IDWriteTextLayout @this, Span<char> fontFamilyName)
    {
        fixed (char* pFontFamilyName = &fontFamilyName.GetPinnableReference())
            @this.GetFontFamilyName((PWSTR)pFontFamilyName, (uint)fontFamilyName.Length);
    }

    [OverloadResolutionPriority(1)]
    public static unsafe void GetLocaleName(this Windows.Win32.Graphics.DirectWrite.IDWriteTextLayout @this, Span<char> localeName)
    {
        fixed (char* pLocaleName = &localeName.GetPinnableReference())
            @this.GetLocaleName((PWSTR)pLocaleName, (uint)localeName.Length);
    }

    public static unsafe void SetFontFamilyName(this Windows.Win32.Graphics.DirectWrite.IDWriteTextLayout @this, string fontFamilyName, Windows.Win32.Graphics.DirectWrite.DWRITE_TEXT_RANGE textRange)
    {
        fixed (char* pFontFamilyName = fontFamilyName)
            @this.SetFontFamilyName((PCWSTR)pFontFamilyName, textRange);
    }

    public static unsafe void SetLocaleName(this Windows.Win32.Graphics.DirectWrite.IDWriteTextLayout @this, string localeName, Windows.Win32.Graphics.DirectWrite.DWRITE_TEXT_RANGE textRange)
    {
        fixed (char* pLocaleName = localeName)
            @this.SetLocaleName((PCWSTR)pLocaleName, textRange);
    }

    public static unsafe void GetFontCollection(this Windows.Win32.Graphics.DirectWrite.IDWriteTextLayout @this, uint currentPosition, out Windows.Win32.Graphics.DirectWrite.IDWriteFontCollection fontCollection, out Windows.Win32.Graphics.DirectWrite.DWRITE_TEXT_RANGE textRange)
    {
        fixed (global::Windows.Win32.Graphics.DirectWrite.DWRITE_TEXT_RANGE* pTextRange = &textRange)
            @this.GetFontCollection(currentPosition, out fontCollection, pTextRange);
    }

    [OverloadResolutionPriority(1)]
    public static unsafe void GetFontCollection(this Windows.Win32.Graphics.DirectWrite.IDWriteTextLayout @this, uint currentPosition, out Windows.Win32.Graphics.DirectWrite.IDWriteFontCollection fontCollection)
    {
        @this.GetFontCollection(currentPosition, out fontCollection, null);
    }

    public static unsafe void GetFontFamilyNameLength(this Windows.Win32.Graphics.DirectWrite.IDWriteTextLayout @this, uint currentPosition, out uint nameLength, out Windows.Win32.Graphics.DirectWrite.DWRITE_TEXT_RANGE textRange)
    {
        fixed (global::Windows.Win32.Graphics.DirectWrite.DWRITE_TEXT_RANGE* pTextRange = &textRange)
            @this.GetFontFamilyNameLength(currentPosition, out nameLength, pTextRange);
    }

    [OverloadResolutionPriority(1)]
    public static unsafe void GetFontFamilyNameLength(this Windows.Win32.Graphics.DirectWrite.IDWriteTextLayout @this, uint currentPosition, out uint nameLength)
    {
        @this.GetFontFamilyNameLength(currentPosition, out nameLength, null);
    }

    [OverloadResolutionPriority(1)]
    public static unsafe void GetFontFamilyName(this Windows.Win32.Graphics.DirectWrite.IDWriteTextLayout @this, uint currentPosition, Span<char> fontFamilyName, out Windows.Win32.Graphics.DirectWrite.DWRITE_TEXT_RANGE textRange)
    {
        fixed (global::Windows.Win32.Graphics.DirectWrite.DWRITE_TEXT_RANGE* pTextRange = &textRange)
        fixed (char* pFontFamilyName = &fontFamilyName.GetPinnableReference())
            @this.GetFontFamilyName(currentPosition, (PWSTR)pFontFamilyName, (uint)fontFamilyName.Length, pTextRange);
    }

    public static unsafe void GetFontFamilyName(this Windows.Win32.Graphics.DirectWrite.IDWriteTextLayout @this, uint currentPosition, Span<char> fontFamilyName)
    {
        fixed (char* pFontFamilyName = &fontFamilyName.GetPinnableReference())
            @this.GetFontFamilyName(currentPosition, (PWSTR)pFontFamilyName, (uint)fontFamilyName.Length, null);
    }

    public static unsafe void GetFontWeight(this Windows.Win32.Graphics.DirectWrite.IDWriteTextLayout @this, uint currentPosition, out Windows.Win32.Graphics.DirectWrite.DWRITE_FONT_WEIGHT fontWeight, out Windows.Win32.Graphics.DirectWrite.DWRITE_TEXT_RANGE textRange)
    {
        fixed (global::Windows.Win32.Graphics.DirectWrite.DWRITE_TEXT_RANGE* pTextRange = &textRange)
        fixed (global::Windows.Win32.Graphics.DirectWrite.DWRITE_FONT_WEIGHT* pFontWeight = &fontWeight)
            @this.GetFontWeight(currentPosition, pFontWeight, pTextRange);
    }

    [OverloadResolutionPriority(1)]
    public static unsafe void GetFontWeight(this Windows.Win32.Graphics.DirectWrite.IDWriteTextLayout @this, uint currentPosition, out Windows.Win32.Graphics.DirectWrite.DWRITE_FONT_WEIGHT fontWeight)
    {
        fixed (global::Windows.Win32.Graphics.DirectWrite.DWRITE_FONT_WEIGHT* pFontWeight = &fontWeight)
            @this.GetFontWeight(currentPosition, pFontWeight, null);
    }

    public static unsafe void GetFontStyle(this Windows.Win32.Graphics.DirectWrite.IDWriteTextLayout @this, uint currentPosition, out Windows.Win32.Graphics.DirectWrite.DWRITE_FONT_STYLE fontStyle, out Windows.Win32.Graphics.DirectWrite.DWRITE_TEXT_RANGE textRange)
    {
        fixed (global::Windows.Win32.Graphics.DirectWrite.DWRITE_TEXT_RANGE* pTextRange = &textRange)
        fixed (global::Windows.Win32.Graphics.DirectWrite.DWRITE_FONT_STYLE* pFontStyle = &fontStyle)
            @this.GetFontStyle(currentPosition, pFontStyle, pTextRange);
    }

    [OverloadResolutionPriority(1)]
    public static unsafe void GetFontStyle(this Windows.Win32.Graphics.DirectWrite.IDWriteTextLayout @this, uint currentPosition, out Windows.Win32.Graphics.DirectWrite.DWRITE_FONT_STYLE fontStyle)
    {
        fixed (global::Windows.Win32.Graphics.DirectWrite.DWRITE_FONT_STYLE* pFontStyle = &fontStyle)
            @this.GetFontStyle(currentPosition, pFontStyle, null);
    }

    public static unsafe void GetFontStretch(this Windows.Win32.Graphics.DirectWrite.IDWriteTextLayout @this, uint currentPosition, out Windows.Win32.Graphics.DirectWrite.DWRITE_FONT_STRETCH fontStretch, out Windows.Win32.Graphics.DirectWrite.DWRITE_TEXT_RANGE textRange)
    {
        fixed (global::Windows.Win32.Graphics.DirectWrite.DWRITE_TEXT_RANGE* pTextRange = &textRange)
        fixed (global::Windows.Win32.Graphics.DirectWrite.DWRITE_FONT_STRETCH* pFontStretch = &fontStretch)
            @this.GetFontStretch(currentPosition, pFontStretch, pTextRange);
    }

    [OverloadResolutionPriority(1)]
    public static unsafe void GetFontStretch(this Windows.Win32.Graphics.DirectWrite.IDWriteTextLayout @this, uint currentPosition, out Windows.Win32.Graphics.DirectWrite.DWRITE_FONT_STRETCH fontStretch)
    {
        fixed (global::Windows.Win32.Graphics.DirectWrite.DWRITE_FONT_STRETCH* pFontStretch = &fontStretch)
            @this.GetFontStretch(currentPosition, pFontStretch, null);
    }

    public static unsafe void GetFontSize(this Windows.Win32.Graphics.DirectWrite.IDWriteTextLayout @this, uint currentPosition, out float fontSize, out Windows.Win32.Graphics.DirectWrite.DWRITE_TEXT_RANGE textRange)
    {
        fixed (global::Windows.Win32.Graphics.DirectWrite.DWRITE_TEXT_RANGE* pTextRange = &textRange)
            @this.GetFontSize(currentPosition, out fontSize, pTextRange);
    }

    [OverloadResolutionPriority(1)]
    public static unsafe void GetFontSize(this Windows.Win32.Graphics.DirectWrite.IDWriteTextLayout @this, uint currentPosition, out float fontSize)
    {
        @this.GetFontSize(currentPosition, out fontSize, null);
    }

    public static unsafe void GetUnderline(this Windows.Win32.Graphics.DirectWrite.IDWriteTextLayout @this, uint currentPosition, out Windows.Win32.Foundation.BOOL hasUnderline, out Windows.Win32.Graphics.DirectWrite.DWRITE_TEXT_RANGE textRange)
    {
        fixed (global::Windows.Win32.Graphics.DirectWrite.DWRITE_TEXT_RANGE* pTextRange = &textRange)
        fixed (global::Windows.Win32.Foundation.BOOL* pHasUnderline = &hasUnderline)
            @this.GetUnderline(currentPosition, pHasUnderline, pTextRange);
    }

    [OverloadResolutionPriority(1)]
    public static unsafe void GetUnderline(this Windows.Win32.Graphics.DirectWrite.IDWriteTextLayout @this, uint currentPosition, out Windows.Win32.Foundation.BOOL hasUnderline)
    {
        fixed (global::Windows.Win32.Foundation.BOOL* pHasUnderline = &hasUnderline)
            @this.GetUnderline(currentPosition, pHasUnderline, null);
    }

    public static unsafe void GetStrikethrough(this Windows.Win32.Graphics.DirectWrite.IDWriteTextLayout @this, uint currentPosition, out Windows.Win32.Foundation.BOOL hasStrikethrough, out Windows.Win32.Graphics.DirectWrite.DWRITE_TEXT_RANGE textRange)
    {
        fixed (global::Windows.Win32.Graphics.DirectWrite.DWRITE_TEXT_RANGE* pTextRange = &textRange)
        fixed (global::Windows.Win32.Foundation.BOOL* pHasStrikethrough = &hasStrikethrough)
            @this.GetStrikethrough(currentPosition, pHasStrikethrough, pTextRange);
    }

    [OverloadResolutionPriority(1)]
    public static unsafe void GetStrikethrough(this Windows.Win32.Graphics.DirectWrite.IDWriteTextLayout @this, uint currentPosition, out Windows.Win32.Foundation.BOOL hasStrikethrough)
    {
        fixed (global::Windows.Win32.Foundation.BOOL* pHasStrikethrough = &hasStrikethrough)
            @this.GetStrikethrough(currentPosition, pHasStrikethrough, null);
    }

    public static unsafe void GetDrawingEffect(this Windows.Win32.Graphics.DirectWrite.IDWriteTextLayout @this, uint currentPosition, out object drawingEffect, out Windows.Win32.Graphics.DirectWrite.DWRITE_TEXT_RANGE textRange)
    {
        fixed (global::Windows.Win32.Graphics.DirectWrite.DWRITE_TEXT_RANGE* pTextRange = &textRange)
            @this.GetDrawingEffect(currentPosition, out drawingEffect, pTextRange);
    }

    [OverloadResolutionPriority(1)]
    public static unsafe void GetDrawingEffect(this Windows.Win32.Graphics.DirectWrite.IDWriteTextLayout @this, uint currentPosition, out object drawingEffect)
    {
        @this.GetDrawingEffect(currentPosition, out drawingEffect, null);
    }

    public static unsafe void GetInlineObject(this Windows.Win32.Graphics.DirectWrite.IDWriteTextLayout @this, uint currentPosition, out Windows.Win32.Graphics.DirectWrite.IDWriteInlineObject inlineObject, out Windows.Win32.Graphics.DirectWrite.DWRITE_TEXT_RANGE textRange)
    {
        fixed (global::Windows.Win32.Graphics.DirectWrite.DWRITE_TEXT_RANGE* pTextRange = &textRange)
            @this.GetInlineObject(currentPosition, out inlineObject, pTextRange);
    }

    [OverloadResolutionPriority(1)]
    public static unsafe void GetInlineObject(this Windows.Win32.Graphics.DirectWrite.IDWriteTextLayout @this, uint currentPosition, out Windows.Win32.Graphics.DirectWrite.IDWriteInlineObject inlineObject)
    {
        @this.GetInlineObject(currentPosition, out inlineObject, null);
    }

    public static unsafe void GetTypography(this Windows.Win32.Graphics.DirectWrite.IDWriteTextLayout @this, uint currentPosition, out Windows.Win32.Graphics.DirectWrite.IDWriteTypography typography, out Windows.Win32.Graphics.DirectWrite.DWRITE_TEXT_RANGE textRange)
    {
        fixed (global::Windows.Win32.Graphics.DirectWrite.DWRITE_TEXT_RANGE* pTextRange = &textRange)
            @this.GetTypography(currentPosition, out typography, pTextRange);
    }

    [OverloadResolutionPriority(1)]
    public static unsafe void GetTypography(this Windows.Win32.Graphics.DirectWrite.IDWriteTextLayout @this, uint currentPosition, out Windows.Win32.Graphics.DirectWrite.IDWriteTypography typography)
    {
        @this.GetTypography(currentPosition, out typography, null);
    }

    public static unsafe void GetLocaleNameLength(this Windows.Win32.Graphics.DirectWrite.IDWriteTextLayout @this, uint currentPosition, out uint nameLength, out Windows.Win32.Graphics.DirectWrite.DWRITE_TEXT_RANGE textRange)
    {
        fixed (global::Windows.Win32.Graphics.DirectWrite.DWRITE_TEXT_RANGE* pTextRange = &textRange)
            @this.GetLocaleNameLength(currentPosition, out nameLength, pTextRange);
    }

    [OverloadResolutionPriority(1)]
    public static unsafe void GetLocaleNameLength(this Windows.Win32.Graphics.DirectWrite.IDWriteTextLayout @this, uint currentPosition, out uint nameLength)
    {
        @this.GetLocaleNameLength(currentPosition, out nameLength, null);
    }

    [OverloadResolutionPriority(1)]
    public static unsafe void GetLocaleName(this Windows.Win32.Graphics.DirectWrite.IDWriteTextLayout @this, uint currentPosition, Span<char> localeName, out Windows.Win32.Graphics.DirectWrite.DWRITE_TEXT_RANGE textRange)
    {
        fixed (global::Windows.Win32.Graphics.DirectWrite.DWRITE_TEXT_RANGE* pTextRange = &textRange)
        fixed (char* pLocaleName = &localeName.GetPinnableReference())
            @this.GetLocaleName(currentPosition, (PWSTR)pLocaleName, (uint)localeName.Length, pTextRange);
    }

    public static unsafe void GetLocaleName(this Windows.Win32.Graphics.DirectWrite.IDWriteTextLayout @this, uint currentPosition, Span<char> localeName)
    {
        fixed (char* pLocaleName = &localeName.GetPinnableReference())
            @this.GetLocaleName(currentPosition, (PWSTR)pLocaleName, (uint)localeName.Length, null);
    }

    [OverloadResolutionPriority(1)]
    public static unsafe void GetLineMetrics(this Windows.Win32.Graphics.DirectWrite.IDWriteTextLayout @this, [Optional] Span<Windows.Win32.Graphics.DirectWrite.DWRITE_LINE_METRICS> lineMetrics, out uint actualLineCount)
    {
        fixed (global::Windows.Win32.Graphics.DirectWrite.DWRITE_LINE_METRICS* pLineMetrics = &lineMetrics.GetPinnableReference())
            @this.GetLineMetrics(pLineMetrics, (uint)lineMetrics.Length, out actualLineCount);
    }

    public static unsafe void GetMetrics(this Windows.Win32.Graphics.DirectWrite.IDWriteTextLayout @this, out Windows.Win32.Graphics.DirectWrite.DWRITE_TEXT_METRICS textMetrics)
    {
        fixed (global::Windows.Win32.Graphics.DirectWrite.DWRITE_TEXT_METRICS* pTextMetrics = &textMetrics)
            @this.GetMetrics(pTextMetrics);
    }

    public static unsafe void GetOverhangMetrics(this Windows.Win32.Graphics.DirectWrite.IDWriteTextLayout @this, out Windows.Win32.Graphics.DirectWrite.DWRITE_OVERHANG_METRICS overhangs)
    {
        fixed (global::Windows.Win32.Graphics.DirectWrite.DWRITE_OVERHANG_METRICS* pOverhangs = &overhangs)
            @this.GetOverhangMetrics(pOverhangs);
    }

    [OverloadResolutionPriority(1)]
    public static unsafe void GetClusterMetrics(this Windows.Win32.Graphics.DirectWrite.IDWriteTextLayout @this, [Optional] Span<Windows.Win32.Graphics.DirectWrite.DWRITE_CLUSTER_METRICS> clusterMetrics, out uint actualClusterCount)
    {
        fixed (global::Windows.Win32.Graphics.DirectWrite.DWRITE_CLUSTER_METRICS* pClusterMetrics = &clusterMetrics.GetPinnableReference())
            @this.GetClusterMetrics(pClusterMetrics, (uint)clusterMetrics.Length, out actualClusterCount);
    }

    public static unsafe void HitTestPoint(this Windows.Win32.Graphics.DirectWrite.IDWriteTextLayout @this, float pointX, float pointY, out Windows.Win32.Foundation.BOOL isTrailingHit, out Windows.Win32.Foundation.BOOL isInside, out Windows.Win32.Graphics.DirectWrite.DWRITE_HIT_TEST_METRICS hitTestMetrics)
    {
        fixed (global::Windows.Win32.Graphics.DirectWrite.DWRITE_HIT_TEST_METRICS* pHitTestMetrics = &hitTestMetrics)
        fixed (global::Windows.Win32.Foundation.BOOL* pIsInside = &isInside)
        fixed (global::Windows.Win32.Foundation.BOOL* pIsTrailingHit = &isTrailingHit)
            @this.HitTestPoint(pointX, pointY, pIsTrailingHit, pIsInside, pHitTestMetrics);
    }

    public static unsafe void HitTestTextPosition(this Windows.Win32.Graphics.DirectWrite.IDWriteTextLayout @this, uint textPosition, Windows.Win32.Foundation.BOOL isTrailingHit, out float pointX, out float pointY, out Windows.Win32.Graphics.DirectWrite.DWRITE_HIT_TEST_METRICS hitTestMetrics)
    {
        fixed (global::Windows.Win32.Graphics.DirectWrite.DWRITE_HIT_TEST_METRICS* pHitTestMetrics = &hitTestMetrics)
            @this.HitTestTextPosition(textPosition, isTrailingHit, out pointX, out pointY, pHitTestMetrics);
    }

    [OverloadResolutionPriority(1)]
    public static unsafe void HitTestTextRange(this Windows.Win32.Graphics.DirectWrite.IDWriteTextLayout @this, uint textPosition, uint textLength, float originX, float originY, [Optional] Span<Windows.Win32.Graphics.DirectWrite.DWRITE_HIT_TEST_METRICS> hitTestMetrics, out uint actualHitTestMetricsCount)
    {
        fixed (global::Windows.Win32.Graphics.DirectWrite.DWRITE_HIT_TEST_METRICS* pHitTestMetrics = &hitTestMetrics.GetPinnableReference())
            @this.HitTestTextRange(textPosition, textLength, originX, originY, pHitTestMetrics, (uint)hitTestMetrics.Length, out actualHitTestMetricsCount);
    }
}
