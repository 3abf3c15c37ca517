using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Windows.Win32;

/// <summary>
/// <para>The IDWriteFontFace interface exposes the data of a font face, such as its metrics, glyph indices and glyph outlines.</para>
/// </summary>
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public static class Graphics_DirectWrite_IDWriteFontFace_Extensions
{
    /// <inheritdoc cref="Windows.Win32.Graphics.DirectWrite.IDWriteFontFace.GetMetrics(Windows.Win32.Graphics.DirectWrite.DWRITE_FONT_METRICS*)" />
    public static unsafe void GetMetrics(this Windows.Win32.Graphics.DirectWrite.IDWriteFontFace @this, out Windows.Win32.Graphics.DirectWrite.DWRITE_FONT_METRICS fontFaceMetrics)
    {
        fixed (Windows.Win32.Graphics.DirectWrite.DWRITE_FONT_METRICS* pFontFaceMetrics = &fontFaceMetrics)
        {
            @this.GetMetrics(pFontFaceMetrics);
        }
    }

    /// <inheritdoc cref="Windows.Win32.Graphics.DirectWrite.IDWriteFontFace.GetDesignGlyphMetrics(ushort*, uint, Windows.Win32.Graphics.DirectWrite.DWRITE_GLYPH_METRICS*, Windows.Win32.Foundation.BOOL)" />
    [OverloadResolutionPriority(1)]
    public static unsafe void GetDesignGlyphMetrics(this Windows.Win32.Graphics.DirectWrite.IDWriteFontFace @this, ushort[] glyphIndices, global::System.Span<Windows.Win32.Graphics.DirectWrite.DWRITE_GLYPH_METRICS> glyphMetrics, Windows.Win32.Foundation.BOOL isSideways)
    {
        fixed (Windows.Win32.Graphics.DirectWrite.DWRITE_GLYPH_METRICS* pGlyphMetrics = &glyphMetrics.GetPinnableReference())
        {
            if (glyphIndices is not null && !glyphMetrics.IsEmpty)
            {
                if ((glyphIndices is null ? 0 : glyphIndices.Length) != glyphMetrics.Length)
                {
                    throw new global::System.ArgumentException();
                }
            }
            @this.GetDesignGlyphMetrics(glyphIndices, (uint)(glyphMetrics.IsEmpty ? glyphIndices is null ? 0 : glyphIndices.Length : glyphMetrics.Length), pGlyphMetrics, isSideways);
        }
    }

    /// <inheritdoc cref="Windows.Win32.Graphics.DirectWrite.IDWriteFontFace.GetGlyphIndices(uint*, uint, ushort*)" />
    [OverloadResolutionPriority(1)]
    public static void GetGlyphIndices(this Windows.Win32.Graphics.DirectWrite.IDWriteFontFace @this, uint[] codePoints, ushort[] glyphIndices)
    {
        if (codePoints is not null && glyphIndices is not null)
        {
            if ((codePoints is null ? 0 : codePoints.Length) != (glyphIndices is null ? 0 : glyphIndices.Length))
            {
                throw new global::System.ArgumentException();
            }
        }
        @this.GetGlyphIndices(codePoints, (uint)(glyphIndices is null ? codePoints is null ? 0 : codePoints.Length : glyphIndices is null ? 0 : glyphIndices.Length), glyphIndices);
    }

    /// <inheritdoc cref="Windows.Win32.Graphics.DirectWrite.IDWriteFontFace.TryGetFontTable(uint, void**, uint*, void**, Windows.Win32.Foundation.BOOL*)" />
    public static unsafe void TryGetFontTable(this Windows.Win32.Graphics.DirectWrite.IDWriteFontFace @this, uint openTypeTableTag, out void* tableData, out uint tableSize, out void* tableContext, out Windows.Win32.Foundation.BOOL exists)
    {
        fixed (Windows.Win32.Foundation.BOOL* pExists = &exists)
        {
            fixed (void** pTableContext = &tableContext)
            {
                fixed (void** pTableData = &tableData)
                {
                    @this.TryGetFontTable(openTypeTableTag, pTableData, out tableSize, pTableContext, pExists);
                }
            }
        }
    }

    /// <inheritdoc cref="Windows.Win32.Graphics.DirectWrite.IDWriteFontFace.GetGlyphRunOutline(float, ushort*, float*, Windows.Win32.Graphics.DirectWrite.DWRITE_GLYPH_OFFSET*, uint, Windows.Win32.Foundation.BOOL, Windows.Win32.Foundation.BOOL, Windows.Win32.Graphics.Direct2D.Common.ID2D1SimplifiedGeometrySink)" />
    [OverloadResolutionPriority(1)]
    public static unsafe void GetGlyphRunOutline(this Windows.Win32.Graphics.DirectWrite.IDWriteFontFace @this, float emSize, ushort[] glyphIndices, [Optional] global::System.ReadOnlySpan<float> glyphAdvances, [Optional] global::System.ReadOnlySpan<Windows.Win32.Graphics.DirectWrite.DWRITE_GLYPH_OFFSET> glyphOffsets, Windows.Win32.Foundation.BOOL isSideways, Windows.Win32.Foundation.BOOL isRightToLeft, Windows.Win32.Graphics.Direct2D.Common.ID2D1SimplifiedGeometrySink geometrySink)
    {
        fixed (Windows.Win32.Graphics.DirectWrite.DWRITE_GLYPH_OFFSET* pGlyphOffsets = &glyphOffsets.GetPinnableReference())
        {
            fixed (float* pGlyphAdvances = &glyphAdvances.GetPinnableReference())
            {
                if (glyphIndices is not null && !glyphAdvances.IsEmpty)
                {
                    if ((glyphIndices is null ? 0 : glyphIndices.Length) != glyphAdvances.Length)
                    {
                        throw new global::System.ArgumentException();
                    }
                }
                if (glyphIndices is not null && !glyphOffsets.IsEmpty)
                {
                    if ((glyphIndices is null ? 0 : glyphIndices.Length) != glyphOffsets.Length)
                    {
                        throw new global::System.ArgumentException();
                    }
                }
                @this.GetGlyphRunOutline(emSize, glyphIndices, pGlyphAdvances, pGlyphOffsets, (uint)(glyphOffsets.IsEmpty ? glyphAdvances.IsEmpty ? glyphIndices is null ? 0 : glyphIndices.Length : glyphAdvances.Length : glyphOffsets.Length), isSideways, isRightToLeft, geometrySink);
            }
        }
    }

    /// <inheritdoc cref="Windows.Win32.Graphics.DirectWrite.IDWriteFontFace.GetRecommendedRenderingMode(float, float, Windows.Win32.Graphics.DirectWrite.DWRITE_MEASURING_MODE, Windows.Win32.Graphics.DirectWrite.IDWriteRenderingParams, Windows.Win32.Graphics.DirectWrite.DWRITE_RENDERING_MODE*)" />
    public static unsafe void GetRecommendedRenderingMode(this Windows.Win32.Graphics.DirectWrite.IDWriteFontFace @this, float emSize, float pixelsPerDip, Windows.Win32.Graphics.DirectWrite.DWRITE_MEASURING_MODE measuringMode, Windows.Win32.Graphics.DirectWrite.IDWriteRenderingParams renderingParams, out Windows.Win32.Graphics.DirectWrite.DWRITE_RENDERING_MODE renderingMode)
    {
        fixed (Windows.Win32.Graphics.DirectWrite.DWRITE_RENDERING_MODE* pRenderingMode = &renderingMode)
        {
            @this.GetRecommendedRenderingMode(emSize, pixelsPerDip, measuringMode, renderingParams, pRenderingMode);
        }
    }
}
