namespace Windows.Win32;

/// <summary>
/// These helpers wrap the bitmap render target calls whose native signatures take pointer out
/// parameters.
/// </summary>
[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
/// <summary>Provides extension methods for working with COM interfaces and structs.</summary>
public static class Graphics_DirectWrite_IDWriteBitmapRenderTarget_Extensions
{
    /// <summary>Draws glyphs to the bitmap.</summary>
    /// <param name="this">The COM object to act on.</param>
    /// <param name="baselineOriginX">X-coordinate of the baseline origin in DIPs, where the top-left corner of the bitmap render target is (0,0).</param>
    /// <param name="baselineOriginY">Y-coordinate of the baseline origin in DIPs, where the top-left corner of the bitmap render target is (0,0).</param>
    /// <param name="measuringMode">Specifies how to determine pixel-snapping positions.</param>
    /// <param name="glyphRun">The set of glyphs to draw.</param>
    /// <param name="renderingParams">Rendering parameters, indicating such options as ClearType level and type.</param>
    /// <param name="textColor">The color of the glyphs.</param>
    /// <param name="blackBoxRect">
    /// Receives the dimensions of the glyph black box. You can use the more simple version of the <c>DrawGlyphRun</c>
    /// function of <see cref="Windows.Win32.Graphics.DirectWrite.IDWriteBitmapRenderTarget" /> to omit this parameter.
    /// </param>
    public static unsafe void DrawGlyphRun(this Windows.Win32.Graphics.DirectWrite.IDWriteBitmapRenderTarget @this, float baselineOriginX, float baselineOriginY, Windows.Win32.Graphics.DirectWrite.DWRITE_MEASURING_MODE measuringMode, in Windows.Win32.Graphics.DirectWrite.DWRITE_GLYPH_RUN glyphRun, Windows.Win32.Graphics.DirectWrite.IDWriteRenderingParams renderingParams, Windows.Win32.Foundation.COLORREF textColor, out Windows.Win32.Foundation.RECT blackBoxRect)
    {
        // Only the black-box rectangle is pinned here, because glyphRun is forwarded as an in
        // argument that the inner overload accepts directly.
        fixed (Windows.Win32.Foundation.RECT* pblackBoxRect = &blackBoxRect)
        {
            @this.DrawGlyphRun(baselineOriginX, baselineOriginY, measuringMode, glyphRun, renderingParams, textColor, pblackBoxRect);
        }
    }

    /// <summary>Draws glyphs to the bitmap.</summary>
    /// <param name="this">The COM object to act on.</param>
    /// <param name="baselineOriginX">X-coordinate of the baseline origin in DIPs, where the top-left corner of the bitmap render target is (0,0).</param>
    /// <param name="baselineOriginY">Y-coordinate of the baseline origin in DIPs, where the top-left corner of the bitmap render target is (0,0).</param>
    /// <param name="measuringMode">Specifies how to determine pixel-snapping positions.</param>
    /// <param name="glyphRun">The set of glyphs to draw.</param>
    /// <param name="renderingParams">Rendering parameters, indicating such options as ClearType level and type.</param>
    /// <param name="textColor">The color of the glyphs.</param>
    [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
    public static unsafe void DrawGlyphRun(this Windows.Win32.Graphics.DirectWrite.IDWriteBitmapRenderTarget @this, float baselineOriginX, float baselineOriginY, Windows.Win32.Graphics.DirectWrite.DWRITE_MEASURING_MODE measuringMode, in Windows.Win32.Graphics.DirectWrite.DWRITE_GLYPH_RUN glyphRun, Windows.Win32.Graphics.DirectWrite.IDWriteRenderingParams renderingParams, Windows.Win32.Foundation.COLORREF textColor)
        => @this.DrawGlyphRun(baselineOriginX, baselineOriginY, measuringMode, glyphRun, renderingParams, textColor, null);

    /// <summary>Gets the transform that maps device-independent (DIP) coordinates to pixel coordinates. The default transform is the identity transform.</summary>
    /// <param name="this">The COM object to act on.</param>
    /// <param name="transform">The transform that maps device-independent (DIP) coordinates to pixel coordinates</param>
    public static unsafe void GetCurrentTransform(this Windows.Win32.Graphics.DirectWrite.IDWriteBitmapRenderTarget @this, out Windows.Win32.Graphics.DirectWrite.DWRITE_MATRIX transform)
    {
        // The transform is written by the native method into the caller's out variable through the
        // pinned address.
        fixed (Windows.Win32.Graphics.DirectWrite.DWRITE_MATRIX* ptransform = &transform)
        {
            @this.GetCurrentTransform(ptransform);
        }
    }

    /// <summary>Gets the dimensions of the target bitmap.</summary>
    /// <param name="this">The COM object to act on.</param>
    /// <param name="size">When this method returns, contains the width and height of the bitmap in pixels.</param>
    public static unsafe void GetSize(this Windows.Win32.Graphics.DirectWrite.IDWriteBitmapRenderTarget @this, out Windows.Win32.Foundation.SIZE size)
    {
        fixed (Windows.Win32.Foundation.SIZE* psize = &size)
        {
            @this.GetSize(psize);
        }
    }
}
