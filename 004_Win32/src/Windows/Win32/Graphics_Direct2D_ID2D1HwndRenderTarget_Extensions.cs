/*
 * Extension methods for ID2D1HwndRenderTarget that let callers pass structs by in or out, gradient
 * stops as a span, and text as a string, with no unsafe code at the call site. Each method pins
 * its by-reference argument, span or string with a fixed statement and passes the pointer to the
 * interface method of the same name. The pin is released when that call returns. No state is kept
 * between calls, so any call order, such as drawing before EndDraw, is left to the caller and the
 * interface. The overloads with no tag arguments pass null pointers where the tag outputs would
 * go.
 */
namespace Windows.Win32;

[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public static class Graphics_Direct2D_ID2D1HwndRenderTarget_Extensions
{
    /// <summary>
    /// size and pitch go by value, and srcData is already a raw pointer, so the caller must keep
    /// that memory valid for the whole call; only the in properties struct needs pinning so that
    /// its address can be passed.
    /// </summary>
    public static unsafe void CreateBitmap(this Windows.Win32.Graphics.Direct2D.ID2D1HwndRenderTarget @this, Windows.Win32.Graphics.Direct2D.Common.D2D_SIZE_U size, [global::System.Runtime.InteropServices.Optional] void* srcData, uint pitch, in global::Windows.Win32.Graphics.Direct2D.D2D1_BITMAP_PROPERTIES bitmapProperties, out Windows.Win32.Graphics.Direct2D.ID2D1Bitmap bitmap)
    {
        fixed (Windows.Win32.Graphics.Direct2D.D2D1_BITMAP_PROPERTIES* bitmapProperties_2 = &bitmapProperties)
        {
            @this.CreateBitmap(size, srcData, pitch, bitmapProperties_2, out bitmap);
        }
    }

    /// <summary>
    /// The stop count comes from the span itself, so the pointer and the count always match; for
    /// example, a three-element array becomes a pointer to its first stop and a count of 3.
    /// OverloadResolutionPriority(1) makes the compiler choose this overload when another one is
    /// equally applicable.
    /// </summary>
    [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
    public static unsafe void CreateGradientStopCollection(this global::Windows.Win32.Graphics.Direct2D.ID2D1HwndRenderTarget @this, global::System.ReadOnlySpan<global::Windows.Win32.Graphics.Direct2D.Common.D2D1_GRADIENT_STOP> gradientStops, global::Windows.Win32.Graphics.Direct2D.D2D1_GAMMA colorInterpolationGamma, global::Windows.Win32.Graphics.Direct2D.D2D1_EXTEND_MODE extendMode, out global::Windows.Win32.Graphics.Direct2D.ID2D1GradientStopCollection gradientStopCollection)
    {
        // For an empty span, GetPinnableReference gives a null reference, so the callee gets a
        // null pointer with a count of 0.
        fixed (global::Windows.Win32.Graphics.Direct2D.Common.D2D1_GRADIENT_STOP* _pinned_gradientStops = &gradientStops.GetPinnableReference())
        {
            @this.CreateGradientStopCollection(_pinned_gradientStops, (uint)gradientStops.Length, colorInterpolationGamma, extendMode, out gradientStopCollection);
        }
    }

    /// <summary>
    /// The rectangle is pinned so its address stays fixed while the callee reads it; brush,
    /// strokeWidth and the optional strokeStyle pass through unchanged.
    /// </summary>
    public static unsafe void DrawRectangle(this global::Windows.Win32.Graphics.Direct2D.ID2D1HwndRenderTarget @this, in global::Windows.Win32.Graphics.Direct2D.Common.D2D_RECT_F rect, global::Windows.Win32.Graphics.Direct2D.ID2D1Brush brush, float strokeWidth, [global::System.Runtime.InteropServices.Optional] global::Windows.Win32.Graphics.Direct2D.ID2D1StrokeStyle strokeStyle)
    {
        fixed (global::Windows.Win32.Graphics.Direct2D.Common.D2D_RECT_F* rect_1 = &rect)
        {
            @this.DrawRectangle(rect_1, brush, strokeWidth, strokeStyle);
        }
    }

    /// <summary>
    /// Same pinning as DrawRectangle, with no stroke arguments because the shape is filled.
    /// </summary>
    public static unsafe void FillRectangle(this global::Windows.Win32.Graphics.Direct2D.ID2D1HwndRenderTarget @this, in global::Windows.Win32.Graphics.Direct2D.Common.D2D_RECT_F rect, global::Windows.Win32.Graphics.Direct2D.ID2D1Brush brush)
    {
        fixed (global::Windows.Win32.Graphics.Direct2D.Common.D2D_RECT_F* rect_1 = &rect)
        {
            @this.FillRectangle(rect_1, brush);
        }
    }

    /// <summary>
    /// The rounded-rectangle struct is pinned and passed by address; the stroke arguments pass
    /// through as given.
    /// </summary>
    public static unsafe void DrawRoundedRectangle(this global::Windows.Win32.Graphics.Direct2D.ID2D1HwndRenderTarget @this, in global::Windows.Win32.Graphics.Direct2D.D2D1_ROUNDED_RECT roundedRect, global::Windows.Win32.Graphics.Direct2D.ID2D1Brush brush, float strokeWidth, [global::System.Runtime.InteropServices.Optional] global::Windows.Win32.Graphics.Direct2D.ID2D1StrokeStyle strokeStyle)
    {
        fixed (global::Windows.Win32.Graphics.Direct2D.D2D1_ROUNDED_RECT* roundedRect_1 = &roundedRect)
        {
            @this.DrawRoundedRectangle(roundedRect_1, brush, strokeWidth, strokeStyle);
        }
    }

    /// <summary>
    /// Fill version of DrawRoundedRectangle, taking only the pinned struct and the brush.
    /// </summary>
    public static unsafe void FillRoundedRectangle(this global::Windows.Win32.Graphics.Direct2D.ID2D1HwndRenderTarget @this, in global::Windows.Win32.Graphics.Direct2D.D2D1_ROUNDED_RECT roundedRect, global::Windows.Win32.Graphics.Direct2D.ID2D1Brush brush)
    {
        fixed (global::Windows.Win32.Graphics.Direct2D.D2D1_ROUNDED_RECT* roundedRect_1 = &roundedRect)
        {
            @this.FillRoundedRectangle(roundedRect_1, brush);
        }
    }

    /// <summary>
    /// The ellipse struct is pinned the same way as the rectangle structs above.
    /// </summary>
    public static unsafe void DrawEllipse(this global::Windows.Win32.Graphics.Direct2D.ID2D1HwndRenderTarget @this, in global::Windows.Win32.Graphics.Direct2D.D2D1_ELLIPSE ellipse, global::Windows.Win32.Graphics.Direct2D.ID2D1Brush brush, float strokeWidth, [global::System.Runtime.InteropServices.Optional] global::Windows.Win32.Graphics.Direct2D.ID2D1StrokeStyle strokeStyle)
    {
        fixed (global::Windows.Win32.Graphics.Direct2D.D2D1_ELLIPSE* ellipse_1 = &ellipse)
        {
            @this.DrawEllipse(ellipse_1, brush, strokeWidth, strokeStyle);
        }
    }

    /// <summary>
    /// Fill version of DrawEllipse, taking only the pinned ellipse and the brush.
    /// </summary>
    public static unsafe void FillEllipse(this global::Windows.Win32.Graphics.Direct2D.ID2D1HwndRenderTarget @this, in global::Windows.Win32.Graphics.Direct2D.D2D1_ELLIPSE ellipse, global::Windows.Win32.Graphics.Direct2D.ID2D1Brush brush)
    {
        fixed (global::Windows.Win32.Graphics.Direct2D.D2D1_ELLIPSE* ellipse_1 = &ellipse)
        {
            @this.FillEllipse(ellipse_1, brush);
        }
    }

    /// <summary>
    /// Two pins are held at once: the layout rectangle and the string's characters, whose char
    /// pointer is cast to PCWSTR. stringLength is passed as given and is not taken from the string,
    /// so for "Hello" the caller supplies 5 on its own. Pinning a null string yields a null
    /// pointer.
    /// </summary>
    public static unsafe void DrawText(this global::Windows.Win32.Graphics.Direct2D.ID2D1HwndRenderTarget @this, string @string, uint stringLength, global::Windows.Win32.Graphics.DirectWrite.IDWriteTextFormat textFormat, in global::Windows.Win32.Graphics.Direct2D.Common.D2D_RECT_F layoutRect, global::Windows.Win32.Graphics.Direct2D.ID2D1Brush defaultFillBrush, global::Windows.Win32.Graphics.Direct2D.D2D1_DRAW_TEXT_OPTIONS options, global::Windows.Win32.Graphics.DirectWrite.DWRITE_MEASURING_MODE measuringMode)
    {
        fixed (global::Windows.Win32.Graphics.Direct2D.Common.D2D_RECT_F* layoutRect_1 = &layoutRect)
        fixed (char* _string = @string)
        {
            @this.DrawText((global::Windows.Win32.Foundation.PCWSTR)_string, stringLength, textFormat, layoutRect_1, defaultFillBrush, options, measuringMode);
        }
    }

    /// <summary>
    /// The matrix is pinned and its address is handed over, so the callee reads the caller's struct
    /// directly.
    /// </summary>
    public static unsafe void SetTransform(this global::Windows.Win32.Graphics.Direct2D.ID2D1HwndRenderTarget @this, in global::Windows.Win32.Graphics.Direct2D.Common.D2D_MATRIX_3X2_F transform)
    {
        fixed (global::Windows.Win32.Graphics.Direct2D.Common.D2D_MATRIX_3X2_F* transform_1 = &transform)
        {
            @this.SetTransform(transform_1);
        }
    }

    /// <summary>
    /// The callee writes through the pinned pointer straight into the caller's out variable, so no
    /// copy step follows the call.
    /// </summary>
    public static unsafe void GetTransform(this global::Windows.Win32.Graphics.Direct2D.ID2D1HwndRenderTarget @this, out global::Windows.Win32.Graphics.Direct2D.Common.D2D_MATRIX_3X2_F transform)
    {
        fixed (global::Windows.Win32.Graphics.Direct2D.Common.D2D_MATRIX_3X2_F* transform_1 = &transform)
        {
            @this.GetTransform(transform_1);
        }
    }

    /// <summary>
    /// Both out variables are pinned and passed by address, so whatever the callee stores in them
    /// reaches the caller's tag1 and tag2.
    /// </summary>
    public static unsafe void GetTags(this global::Windows.Win32.Graphics.Direct2D.ID2D1HwndRenderTarget @this, out ulong tag1, out ulong tag2)
    {
        fixed (ulong* tag2_1 = &tag2)
        fixed (ulong* tag1_1 = &tag1)
        {
            @this.GetTags(tag1_1, tag2_1);
        }
    }

    /// <summary>
    /// Passes null for both tag pointers, for callers who want the call without the tag values.
    /// </summary>
    public static unsafe void GetTags(this global::Windows.Win32.Graphics.Direct2D.ID2D1HwndRenderTarget @this)
    {
        @this.GetTags(null, null);
    }

    /// <summary>
    /// Pins both out tags just as GetTags does, then forwards them to Flush.
    /// </summary>
    public static unsafe void Flush(this global::Windows.Win32.Graphics.Direct2D.ID2D1HwndRenderTarget @this, out ulong tag1, out ulong tag2)
    {
        fixed (ulong* tag2_1 = &tag2)
        fixed (ulong* tag1_1 = &tag1)
        {
            @this.Flush(tag1_1, tag2_1);
        }
    }

    /// <summary>
    /// Flush with null tag pointers, for when the tags are not needed.
    /// </summary>
    public static unsafe void Flush(this global::Windows.Win32.Graphics.Direct2D.ID2D1HwndRenderTarget @this)
    {
        @this.Flush(null, null);
    }

    /// <summary>
    /// The clip rectangle is pinned and forwarded together with the antialias mode.
    /// </summary>
    public static unsafe void PushAxisAlignedClip(this global::Windows.Win32.Graphics.Direct2D.ID2D1HwndRenderTarget @this, in global::Windows.Win32.Graphics.Direct2D.Common.D2D_RECT_F clipRect, global::Windows.Win32.Graphics.Direct2D.D2D1_ANTIALIAS_MODE antialiasMode)
    {
        fixed (global::Windows.Win32.Graphics.Direct2D.Common.D2D_RECT_F* clipRect_1 = &clipRect)
        {
            @this.PushAxisAlignedClip(clipRect_1, antialiasMode);
        }
    }

    /// <summary>
    /// Unlike most methods here, this one returns the HRESULT from the interface to the caller, so
    /// the result of EndDraw can be checked; both tags are written through their pinned addresses.
    /// </summary>
    public static unsafe global::Windows.Win32.Foundation.HRESULT EndDraw(this global::Windows.Win32.Graphics.Direct2D.ID2D1HwndRenderTarget @this, out ulong tag1, out ulong tag2)
    {
        fixed (ulong* tag2_1 = &tag2)
        fixed (ulong* tag1_1 = &tag1)
        {
            return @this.EndDraw(tag1_1, tag2_1);
        }
    }

    /// <summary>
    /// Passes null for both tags and still returns the HRESULT from EndDraw.
    /// </summary>
    public static unsafe global::Windows.Win32.Foundation.HRESULT EndDraw(this global::Windows.Win32.Graphics.Direct2D.ID2D1HwndRenderTarget @this)
    {
        return @this.EndDraw(null, null);
    }

    /// <summary>
    /// Pins the properties struct and returns the BOOL from the interface without change.
    /// </summary>
    public static unsafe global::Windows.Win32.Foundation.BOOL IsSupported(this global::Windows.Win32.Graphics.Direct2D.ID2D1HwndRenderTarget @this, in global::Windows.Win32.Graphics.Direct2D.D2D1_RENDER_TARGET_PROPERTIES renderTargetProperties)
    {
        fixed (global::Windows.Win32.Graphics.Direct2D.D2D1_RENDER_TARGET_PROPERTIES* renderTargetProperties_1 = &renderTargetProperties)
        {
            return @this.IsSupported(renderTargetProperties_1);
        }
    }

    /// <summary>
    /// pixelSize arrives by in and is pinned; CreateBitmap in this class, by contrast, takes its
    /// size by value.
    /// </summary>
    public static unsafe void Resize(this global::Windows.Win32.Graphics.Direct2D.ID2D1HwndRenderTarget @this, in global::Windows.Win32.Graphics.Direct2D.Common.D2D_SIZE_U pixelSize)
    {
        fixed (global::Windows.Win32.Graphics.Direct2D.Common.D2D_SIZE_U* pixelSize_1 = &pixelSize)
        {
            @this.Resize(pixelSize_1);
        }
    }
}
