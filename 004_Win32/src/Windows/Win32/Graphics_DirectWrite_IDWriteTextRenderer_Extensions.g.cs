namespace Windows.Win32;

#pragma warning disable
[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public static unsafe partial class Graphics_DirectWrite_IDWriteTextRenderer_Extensions
{
    /// <inheritdoc cref="Windows.Win32.Graphics.DirectWrite.IDWriteTextRenderer.IsPixelSnappingDisabled" />
    public static unsafe void IsPixelSnappingDisabled(this Windows.Win32.Graphics.DirectWrite.IDWriteTextRenderer @this, [global::System.Runtime.InteropServices.Optional] void* clientDrawingContext, out global::Windows.Win32.Foundation.BOOL isDisabled)
    {
        fixed (global::Windows.Win32.Foundation.BOOL* pisDisabled = &isDisabled)
        {
            @this.IsPixelSnappingDisabled(clientDrawingContext, pisDisabled);
        }
    }

    /// <inheritdoc cref="Windows.Win32.Graphics.DirectWrite.IDWriteTextRenderer.GetCurrentTransform" />
    public static unsafe void GetCurrentTransform(this Windows.Win32.Graphics.DirectWrite.IDWriteTextRenderer @this, [global::System.Runtime.InteropServices.Optional] void* clientDrawingContext, out global::Windows.Win32.Graphics.DirectWrite.DWRITE_MATRIX transform)
    {
        fixed (global::Windows.Win32.Graphics.DirectWrite.DWRITE_MATRIX* ptransform = &transform)
        {
            @this.GetCurrentTransform(clientDrawingContext, ptransform);
        }
    }

    /// <inheritdoc cref="Windows.Win32.Graphics.DirectWrite.IDWriteTextRenderer.DrawGlyphRun" />
    public static unsafe void DrawGlyphRun(this Windows.Win32.Graphics.DirectWrite.IDWriteTextRenderer @this, [global::System.Runtime.InteropServices.Optional] void* clientDrawingContext, float baselineOriginX, float baselineOriginY, global::Windows.Win32.Graphics.DirectWrite.DWRITE_MEASURING_MODE measuringMode, in global::Windows.Win32.Graphics.DirectWrite.DWRITE_GLYPH_RUN glyphRun, in global::Windows.Win32.Graphics.DirectWrite.DWRITE_GLYPH_RUN_DESCRIPTION glyphRunDescription, [global::System.Runtime.InteropServices.Optional] object clientDrawingEffect)
    {
        fixed (global::Windows.Win32.Graphics.DirectWrite.DWRITE_GLYPH_RUN_DESCRIPTION* pglyphRunDescription = &glyphRunDescription)
        {
            @this.DrawGlyphRun(clientDrawingContext, baselineOriginX, baselineOriginY, measuringMode, glyphRun, pglyphRunDescription, clientDrawingEffect);
        }
    }

    /// <inheritdoc cref="Windows.Win32.Graphics.DirectWrite.IDWriteTextRenderer.DrawUnderline" />
    public static unsafe void DrawUnderline(this Windows.Win32.Graphics.DirectWrite.IDWriteTextRenderer @this, [global::System.Runtime.InteropServices.Optional] void* clientDrawingContext, float baselineOriginX, float baselineOriginY, in global::Windows.Win32.Graphics.DirectWrite.DWRITE_UNDERLINE underline, [global::System.Runtime.InteropServices.Optional] object clientDrawingEffect)
    {
        fixed (global::Windows.Win32.Graphics.DirectWrite.DWRITE_UNDERLINE* punderline = &underline)
        {
            @this.DrawUnderline(clientDrawingContext, baselineOriginX, baselineOriginY, punderline, clientDrawingEffect);
        }
    }

    /// <inheritdoc cref="Windows.Win32.Graphics.DirectWrite.IDWriteTextRenderer.DrawStrikethrough" />
    public static unsafe void DrawStrikethrough(this Windows.Win32.Graphics.DirectWrite.IDWriteTextRenderer @this, [global::System.Runtime.InteropServices.Optional] void* clientDrawingContext, float baselineOriginX, float baselineOriginY, in global::Windows.Win32.Graphics.DirectWrite.DWRITE_STRIKETHROUGH strikethrough, [global::System.Runtime.InteropServices.Optional] object clientDrawingEffect)
    {
        fixed (global::Windows.Win32.Graphics.DirectWrite.DWRITE_STRIKETHROUGH* pstrikethrough = &strikethrough)
        {
            @this.DrawStrikethrough(clientDrawingContext, baselineOriginX, baselineOriginY, pstrikethrough, clientDrawingEffect);
        }
    }
}
#pragma warning restore
