namespace Windows.Win32;

/// <summary>
/// Each method pins its by-reference or span arguments with fixed and forwards the raw pointers to
/// the interface method of the same name. The pointers are valid only inside the fixed block, so
/// the native call must stay within it.
/// </summary>
[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
/// <summary>Provides extension methods for working with COM interfaces and structs.</summary>
public static class Graphics_Direct2D_ID2D1DCRenderTarget_Extensions
{
    /// <summary>Creates a bitmap.</summary>
    /// <param name="this">The COM object to act on.</param>
    /// <param name="size">The pixel size of the bitmap.</param>
    /// <param name="srcData">The memory block that is used to initialize the bitmap contents.</param>
    /// <param name="pitch">The number of bytes in a scanline of the memory block (optional).</param>
    /// <param name="bitmapProperties">The pixel format and dots per inch (DPI) of the bitmap.</param>
    /// <param name="bitmap">When this method returns, contains a pointer to a new <c>ID2D1Bitmap</c> instance.</param>
    public static unsafe void CreateBitmap(this Windows.Win32.Graphics.Direct2D.ID2D1DCRenderTarget @this, Windows.Win32.Graphics.Direct2D.Common.D2D_SIZE_U size, [global::System.Runtime.InteropServices.Optional] void* srcData, uint pitch, in Windows.Win32.Graphics.Direct2D.D2D1_BITMAP_PROPERTIES bitmapProperties, out Windows.Win32.Graphics.Direct2D.ID2D1Bitmap bitmap)
    {
        // srcData is passed through unchanged, so a null pointer reaches the native method as
        // null. Only the properties struct needs pinning, because it is the only by-reference
        // argument.
        fixed (Windows.Win32.Graphics.Direct2D.D2D1_BITMAP_PROPERTIES* pbitmapProperties = &bitmapProperties)
        {
            // The pinned address is valid only for the duration of this call. The native side must
            // not keep it after returning.
            @this.CreateBitmap(size, srcData, pitch, pbitmapProperties, out bitmap);
        }
    }

    /// <summary>Creates a gradient stop collection from the specified gradient stops.</summary>
    /// <param name="this">The COM object to act on.</param>
    /// <param name="gradientStops">The gradient stops.</param>
    /// <param name="colorInterpolationGamma">Specifies which gamma is used for interpolation between the stops.</param>
    /// <param name="extendMode">Specifies how the gradient pattern will be repeated in regions outside its gradient stop vector (reference space).</param>
    /// <param name="gradientStopCollection">When this method returns, contains a pointer to a new <c>ID2D1GradientStopCollection</c> instance.</param>
    [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
    public static unsafe void CreateGradientStopCollection(this Windows.Win32.Graphics.Direct2D.ID2D1DCRenderTarget @this, global::System.ReadOnlySpan<Windows.Win32.Graphics.Direct2D.Common.D2D1_GRADIENT_STOP> gradientStops, Windows.Win32.Graphics.Direct2D.D2D1_GAMMA colorInterpolationGamma, Windows.Win32.Graphics.Direct2D.D2D1_EXTEND_MODE extendMode, out Windows.Win32.Graphics.Direct2D.ID2D1GradientStopCollection gradientStopCollection)
    {
        // For an empty span, GetPinnableReference returns a null reference, so the pointer is null
        // and the count passed is 0.
        fixed (Windows.Win32.Graphics.Direct2D.Common.D2D1_GRADIENT_STOP* pGradientStops = &gradientStops.GetPinnableReference())
        {
            // The count is the span length cast to uint, and the span never has a negative length,
            // so the cast cannot wrap. For example, three stops pass a count of 3.
            @this.CreateGradientStopCollection(pGradientStops, (uint)gradientStops.Length, colorInterpolationGamma, extendMode, out gradientStopCollection);
        }
    }

    /// <summary>Draw the outline of the specified rectangle.</summary>
    /// <param name="this">The COM object to act on.</param>
    /// <param name="rect">The dimensions of the rectangle to draw.</param>
    /// <param name="brush">The brush used to paint the rectangle's outline.</param>
    /// <param name="strokeWidth">A value that specifies how wide the rectangle's outline is.</param>
    /// <param name="strokeStyle">The style of the rectangle's outline, or <see langword="null" /> for a solid outline.</param>
    public static unsafe void DrawRectangle(this Windows.Win32.Graphics.Direct2D.ID2D1DCRenderTarget @this, in Windows.Win32.Graphics.Direct2D.Common.D2D_RECT_F rect, Windows.Win32.Graphics.Direct2D.ID2D1Brush brush, float strokeWidth, [global::System.Runtime.InteropServices.Optional] Windows.Win32.Graphics.Direct2D.ID2D1StrokeStyle strokeStyle)
    {
        // The rectangle is an in parameter, so pinning its address lets the native method read the
        // caller's struct without the helper copying it into a local.
        fixed (Windows.Win32.Graphics.Direct2D.Common.D2D_RECT_F* prect = &rect)
        {
            @this.DrawRectangle(prect, brush, strokeWidth, strokeStyle);
        }
    }

    /// <summary>Paint the interior of the specified rectangle.</summary>
    /// <param name="this">The COM object to act on.</param>
    /// <param name="rect">The rectangle to paint.</param>
    /// <param name="brush">The brush used to paint the interior of the rectangle.</param>
    public static unsafe void FillRectangle(this Windows.Win32.Graphics.Direct2D.ID2D1DCRenderTarget @this, in Windows.Win32.Graphics.Direct2D.Common.D2D_RECT_F rect, Windows.Win32.Graphics.Direct2D.ID2D1Brush brush)
    {
        fixed (Windows.Win32.Graphics.Direct2D.Common.D2D_RECT_F* prect = &rect)
        {
            @this.FillRectangle(prect, brush);
        }
    }

    /// <summary>Draw the outline of the specified rounded rectangle.</summary>
    /// <param name="this">The COM object to act on.</param>
    /// <param name="roundedRect">The rectangle to draw.</param>
    /// <param name="brush">The brush used to paint the outline.</param>
    /// <param name="strokeWidth">A value that specifies how wide the rectangle's outline is.</param>
    /// <param name="strokeStyle">The style of the rectangle's outline, or <see langword="null" /> for a solid outline.</param>
    public static unsafe void DrawRoundedRectangle(this Windows.Win32.Graphics.Direct2D.ID2D1DCRenderTarget @this, in Windows.Win32.Graphics.Direct2D.D2D1_ROUNDED_RECT roundedRect, Windows.Win32.Graphics.Direct2D.ID2D1Brush brush, float strokeWidth, [global::System.Runtime.InteropServices.Optional] Windows.Win32.Graphics.Direct2D.ID2D1StrokeStyle strokeStyle)
    {
        // This follows the same pin-and-forward pattern as the plain rectangle helpers, but with
        // the rounded-rectangle struct.
        fixed (Windows.Win32.Graphics.Direct2D.D2D1_ROUNDED_RECT* proundedRect = &roundedRect)
        {
            @this.DrawRoundedRectangle(proundedRect, brush, strokeWidth, strokeStyle);
        }
    }

    /// <summary>Paint the interior of the specified rounded rectangle.</summary>
    /// <param name="this">The COM object to act on.</param>
    /// <param name="roundedRect">The rectangle to paint.</param>
    /// <param name="brush">The brush used to paint the interior of the rectangle.</param>
    public static unsafe void FillRoundedRectangle(this Windows.Win32.Graphics.Direct2D.ID2D1DCRenderTarget @this, in Windows.Win32.Graphics.Direct2D.D2D1_ROUNDED_RECT roundedRect, Windows.Win32.Graphics.Direct2D.ID2D1Brush brush)
    {
        fixed (Windows.Win32.Graphics.Direct2D.D2D1_ROUNDED_RECT* proundedRect = &roundedRect)
        {
            @this.FillRoundedRectangle(proundedRect, brush);
        }
    }

    /// <summary>Draw the outline of the specified ellipse using the specified stroke style.</summary>
    /// <param name="this">The COM object to act on.</param>
    /// <param name="ellipse">The ellipse to draw.</param>
    /// <param name="brush">The brush used to paint the ellipse's outline.</param>
    /// <param name="strokeWidth">A value that specifies how wide the ellipse's outline is.</param>
    /// <param name="strokeStyle">The style of the ellipse's outline, or <see langword="null" /> for a solid outline.</param>
    public static unsafe void DrawEllipse(this Windows.Win32.Graphics.Direct2D.ID2D1DCRenderTarget @this, in Windows.Win32.Graphics.Direct2D.D2D1_ELLIPSE ellipse, Windows.Win32.Graphics.Direct2D.ID2D1Brush brush, float strokeWidth, [global::System.Runtime.InteropServices.Optional] Windows.Win32.Graphics.Direct2D.ID2D1StrokeStyle strokeStyle)
    {
        // The ellipse is pinned only for the call. The stroke style is forwarded as it is, so null
        // reaches the native method as null.
        fixed (Windows.Win32.Graphics.Direct2D.D2D1_ELLIPSE* pellipse = &ellipse)
        {
            @this.DrawEllipse(pellipse, brush, strokeWidth, strokeStyle);
        }
    }

    /// <summary>Paint the interior of the specified ellipse.</summary>
    /// <param name="this">The COM object to act on.</param>
    /// <param name="ellipse">The ellipse to paint.</param>
    /// <param name="brush">The brush used to paint the interior of the ellipse.</param>
    public static unsafe void FillEllipse(this Windows.Win32.Graphics.Direct2D.ID2D1DCRenderTarget @this, in Windows.Win32.Graphics.Direct2D.D2D1_ELLIPSE ellipse, Windows.Win32.Graphics.Direct2D.ID2D1Brush brush)
    {
        fixed (Windows.Win32.Graphics.Direct2D.D2D1_ELLIPSE* pellipse = &ellipse)
        {
            @this.FillEllipse(pellipse, brush);
        }
    }

    /// <summary>Draws the specified text using the format information provided by an <see cref="Windows.Win32.Graphics.DirectWrite.IDWriteTextFormat" /> object.</summary>
    /// <param name="this">The COM object to act on.</param>
    /// <param name="string">The Unicode string to be drawn. This string does not need to be <c>NULL</c> terminated, since <i>stringLength</i> is provided.</param>
    /// <param name="stringLength">The number of characters of <i>string</i> to draw.</param>
    /// <param name="textFormat">A pointer to an <c>IDWriteTextFormat</c> object that contains formatting parameters, such as the font and size.</param>
    /// <param name="layoutRect">The size and position of the area in which the text is drawn.</param>
    /// <param name="defaultFillBrush">The default fill brush assigned over the whole text.</param>
    /// <param name="options">
    /// A value that indicates whether the text should be snapped to pixel boundaries
    /// and whether it should be clipped to the layout rectangle.
    /// </param>
    /// <param name="measuringMode">A value that indicates how glyph metrics are used to measure the text.</param>
    public static unsafe void DrawText(this Windows.Win32.Graphics.Direct2D.ID2D1DCRenderTarget @this, string @string, uint stringLength, Windows.Win32.Graphics.DirectWrite.IDWriteTextFormat textFormat, in Windows.Win32.Graphics.Direct2D.Common.D2D_RECT_F layoutRect, Windows.Win32.Graphics.Direct2D.ID2D1Brush defaultFillBrush, Windows.Win32.Graphics.Direct2D.D2D1_DRAW_TEXT_OPTIONS options, Windows.Win32.Graphics.DirectWrite.DWRITE_MEASURING_MODE measuringMode)
    {
        // The layout rectangle is pinned in the outer block and the string in the inner one. Both
        // pointers stay valid only while the inner call runs.
        fixed (Windows.Win32.Graphics.Direct2D.Common.D2D_RECT_F* player = &layoutRect)
        {
            // Pinning a string yields a pointer to its first character, and a null string yields a
            // null pointer. stringLength is not checked against @string.Length, so the caller must
            // keep it within the string's length.
            fixed (char* pstring = @string)
            {
                // The native method reads exactly stringLength characters and needs no terminator.
                // For example, passing "Hello" with a length of 3 draws "Hel".
                @this.DrawText(pstring, stringLength, textFormat, player, defaultFillBrush, options, measuringMode);
            }
        }
    }

    /// <summary>Sets the transform that maps points in local space to points in screen space</summary>
    /// <param name="this">The COM object to act on.</param>
    /// <param name="transform">The new transform matrix.</param>
    public static unsafe void SetTransform(this Windows.Win32.Graphics.Direct2D.ID2D1DCRenderTarget @this, in Windows.Win32.Graphics.Direct2D.Common.D2D_MATRIX_3X2_F transform)
    {
        fixed (Windows.Win32.Graphics.Direct2D.Common.D2D_MATRIX_3X2_F* ptransform = &transform)
        {
            @this.SetTransform(ptransform);
        }
    }

    /// <summary>Gets the current transform of the render target.</summary>
    /// <param name="this">The COM object to act on.</param>
    /// <param name="transform">Returns the transform currently installed on the render target.</param>
    public static unsafe void GetTransform(this Windows.Win32.Graphics.Direct2D.ID2D1DCRenderTarget @this, out Windows.Win32.Graphics.Direct2D.Common.D2D_MATRIX_3X2_F transform)
    {
        // The out parameter is pinned before the native method writes it. Its address is taken
        // before it is assigned, and the native call is what fills it.
        fixed (Windows.Win32.Graphics.Direct2D.Common.D2D_MATRIX_3X2_F* ptransform = &transform)
        {
            @this.GetTransform(ptransform);
        }
    }

    /// <summary>Gets the tags that are currently assigned to <c>BeginDraw</c> and <c>EndDraw</c>.</summary>
    /// <param name="this">The COM object to act on.</param>
    /// <param name="tag1">When this method returns, contains the first label for subsequent drawing operations.</param>
    /// <param name="tag2">When this method returns, contains the second label for subsequent drawing operations.</param>
    public static unsafe void GetTags(this Windows.Win32.Graphics.Direct2D.ID2D1DCRenderTarget @this, out ulong tag1, out ulong tag2)
    {
        // tag2 is pinned in the outer block and tag1 in the inner one. The order does not matter,
        // but both addresses must be fixed before the native call writes through them.
        fixed (ulong* ptag2 = &tag2)
        {
            fixed (ulong* ptag1 = &tag1)
            {
                @this.GetTags(ptag1, ptag2);
            }
        }
    }

    /// <summary>Gets the tags that are currently assigned to <c>BeginDraw</c> and <c>EndDraw</c>.</summary>
    /// <param name="this">The COM object to act on.</param>
    public static unsafe void GetTags(this Windows.Win32.Graphics.Direct2D.ID2D1DCRenderTarget @this)
        => @this.GetTags(null, null);

    /// <summary>Executes all pending drawing commands.</summary>
    /// <param name="this">The COM object to act on.</param>
    /// <param name="tag1">When this method returns, contains the first tag of drawing operations that caused errors, or 0 if there were no errors.</param>
    /// <param name="tag2">When this method returns, contains the second tag of drawing operations that caused errors, or 0 if there were no errors.</param>
    public static unsafe void Flush(this Windows.Win32.Graphics.Direct2D.ID2D1DCRenderTarget @this, out ulong tag1, out ulong tag2)
    {
        // Both tags are written by the native method. The parameterless overload below passes null
        // for each, so callers who don't need the tags can skip them.
        fixed (ulong* ptag2 = &tag2)
        {
            fixed (ulong* ptag1 = &tag1)
            {
                @this.Flush(ptag1, ptag2);
            }
        }
    }

    /// <summary>Executes all pending drawing commands.</summary>
    /// <param name="this">The COM object to act on.</param>
    public static unsafe void Flush(this Windows.Win32.Graphics.Direct2D.ID2D1DCRenderTarget @this)
        => @this.Flush(null, null);

    /// <summary>Specifies a rectangular area to which all subsequent drawing operations are clipped.</summary>
    /// <param name="this">The COM object to act on.</param>
    /// <param name="clipRect">The size and position of the clipping area, in device-independent pixels.</param>
    /// <param name="antialiasMode">The antialiasing mode used to draw the edges of the clipping area, and to blend them with the scene.</param>
    public static unsafe void PushAxisAlignedClip(this Windows.Win32.Graphics.Direct2D.ID2D1DCRenderTarget @this, in Windows.Win32.Graphics.Direct2D.Common.D2D_RECT_F clipRect, Windows.Win32.Graphics.Direct2D.D2D1_ANTIALIAS_MODE antialiasMode)
    {
        fixed (Windows.Win32.Graphics.Direct2D.Common.D2D_RECT_F* pclipRect = &clipRect)
        {
            @this.PushAxisAlignedClip(pclipRect, antialiasMode);
        }
    }

    /// <summary>Ends drawing operations on the render target and reports the current error state.</summary>
    /// <param name="this">The COM object to act on.</param>
    /// <param name="tag1">When this method returns, contains the first tag of drawing operations that caused errors, or 0 if there were no errors.</param>
    /// <param name="tag2">When this method returns, contains the second tag of drawing operations that caused errors, or 0 if there were no errors.</param>
    public static unsafe global::Windows.Win32.Foundation.HRESULT EndDraw(this Windows.Win32.Graphics.Direct2D.ID2D1DCRenderTarget @this, out ulong tag1, out ulong tag2)
    {
        // The HRESULT from the native EndDraw is returned directly from inside the fixed blocks,
        // so the pins are released only after the value has been obtained.
        fixed (ulong* ptag2 = &tag2)
        {
            fixed (ulong* ptag1 = &tag1)
            {
                return @this.EndDraw(ptag1, ptag2);
            }
        }
    }

    /// <summary>Ends drawing operations on the render target and reports the current error state.</summary>
    /// <param name="this">The COM object to act on.</param>
    public static unsafe global::Windows.Win32.Foundation.HRESULT EndDraw(this Windows.Win32.Graphics.Direct2D.ID2D1DCRenderTarget @this)
        => @this.EndDraw(null, null);

    /// <summary>Indicates whether the render target supports the specified properties.</summary>
    /// <param name="this">The COM object to act on.</param>
    /// <param name="renderTargetProperties">The render target properties to test.</param>
    /// <returns>
    /// <see langword="true" /> if the specified render target properties are supported by this render target; otherwise, <see langword="false" />.
    /// </returns>
    public static unsafe Windows.Win32.Foundation.BOOL IsSupported(this Windows.Win32.Graphics.Direct2D.ID2D1DCRenderTarget @this, in Windows.Win32.Graphics.Direct2D.D2D1_RENDER_TARGET_PROPERTIES renderTargetProperties)
    {
        // The native BOOL result is returned as it is, with no conversion to a managed bool.
        fixed (Windows.Win32.Graphics.Direct2D.D2D1_RENDER_TARGET_PROPERTIES* prenderTargetProperties = &renderTargetProperties)
        {
            return @this.IsSupported(prenderTargetProperties);
        }
    }

    /// <summary>Associates this render target with the specified device context and the specified sub-rectangle of the device context.</summary>
    /// <param name="this">The COM object to act on.</param>
    /// <param name="hDC">The <c>HDC</c> with which the render target is associated.</param>
    /// <param name="pSubRect">The pixel rectangle of the device context to which the render target is bound.</param>
    public static unsafe void BindDC(this Windows.Win32.Graphics.Direct2D.ID2D1DCRenderTarget @this, Windows.Win32.Graphics.Gdi.HDC hDC, in Windows.Win32.Foundation.RECT pSubRect)
    {
        // The name pSubRect is kept from the native signature even though the parameter is an in
        // struct. Only the pinned copy, ppSubRect, is a pointer.
        fixed (Windows.Win32.Foundation.RECT* ppSubRect = &pSubRect)
        {
            @this.BindDC(hDC, ppSubRect);
        }
    }
}
