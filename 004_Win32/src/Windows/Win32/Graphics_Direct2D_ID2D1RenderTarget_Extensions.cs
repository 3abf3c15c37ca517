/*
 * Extension methods for ID2D1RenderTarget that turn in, out, span and string arguments into the
 * pointers the interface methods take. Each wrapper pins its argument with a fixed statement,
 * calls the interface method of the same name with the address, and lets the pin go when the call
 * returns. The tag-returning methods come in pairs: one pins two out ulongs, and the other passes
 * null for both. The class holds no state, so ordering between calls belongs to the caller and the
 * interface.
 */
namespace Windows.Win32;

[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public static class Graphics_Direct2D_ID2D1RenderTarget_Extensions
{
    /// <summary>
    /// Only the properties struct is pinned; size and pitch are passed by value, and srcData is a
    /// raw pointer that the caller keeps valid during the call.
    /// </summary>
    public static unsafe void CreateBitmap(this Windows.Win32.Graphics.Direct2D.ID2D1RenderTarget @this, Windows.Win32.Graphics.Direct2D.Common.D2D_SIZE_U size, [global::System.Runtime.InteropServices.Optional] void* srcData, uint pitch, in global::Windows.Win32.Graphics.Direct2D.D2D1_BITMAP_PROPERTIES bitmapProperties, out Windows.Win32.Graphics.Direct2D.ID2D1Bitmap bitmap)
    {
        fixed (Windows.Win32.Graphics.Direct2D.D2D1_BITMAP_PROPERTIES* bitmapProperties_2 = &bitmapProperties)
        {
            @this.CreateBitmap(size, srcData, pitch, bitmapProperties_2, out bitmap);
        }
    }

    /// <summary>
    /// The count is taken from gradientStops.Length and cast to uint, so a span of four stops
    /// passes a count of 4 along with a pointer to the first stop. The priority attribute favours
    /// this overload when another one is equally applicable.
    /// </summary>
    [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
    public static unsafe void CreateGradientStopCollection(this global::Windows.Win32.Graphics.Direct2D.ID2D1RenderTarget @this, global::System.ReadOnlySpan<global::Windows.Win32.Graphics.Direct2D.Common.D2D1_GRADIENT_STOP> gradientStops, global::Windows.Win32.Graphics.Direct2D.D2D1_GAMMA colorInterpolationGamma, global::Windows.Win32.Graphics.Direct2D.D2D1_EXTEND_MODE extendMode, out global::Windows.Win32.Graphics.Direct2D.ID2D1GradientStopCollection gradientStopCollection)
    {
        // An empty span pins to a null pointer, which goes out together with a count of 0.
        fixed (global::Windows.Win32.Graphics.Direct2D.Common.D2D1_GRADIENT_STOP* _pinned_gradientStops = &gradientStops.GetPinnableReference())
        {
            @this.CreateGradientStopCollection(_pinned_gradientStops, (uint)gradientStops.Length, colorInterpolationGamma, extendMode, out gradientStopCollection);
        }
    }

    /// <summary>
    /// The in rectangle is pinned for the length of the call; the other arguments are forwarded
    /// unchanged.
    /// </summary>
    public static unsafe void DrawRectangle(this global::Windows.Win32.Graphics.Direct2D.ID2D1RenderTarget @this, in global::Windows.Win32.Graphics.Direct2D.Common.D2D_RECT_F rect, global::Windows.Win32.Graphics.Direct2D.ID2D1Brush brush, float strokeWidth, [global::System.Runtime.InteropServices.Optional] global::Windows.Win32.Graphics.Direct2D.ID2D1StrokeStyle strokeStyle)
    {
        fixed (global::Windows.Win32.Graphics.Direct2D.Common.D2D_RECT_F* rect_1 = &rect)
        {
            @this.DrawRectangle(rect_1, brush, strokeWidth, strokeStyle);
        }
    }

    /// <summary>
    /// Same as DrawRectangle, but with no stroke width or stroke style.
    /// </summary>
    public static unsafe void FillRectangle(this global::Windows.Win32.Graphics.Direct2D.ID2D1RenderTarget @this, in global::Windows.Win32.Graphics.Direct2D.Common.D2D_RECT_F rect, global::Windows.Win32.Graphics.Direct2D.ID2D1Brush brush)
    {
        fixed (global::Windows.Win32.Graphics.Direct2D.Common.D2D_RECT_F* rect_1 = &rect)
        {
            @this.FillRectangle(rect_1, brush);
        }
    }

    /// <summary>
    /// Pins the rounded-rectangle struct and forwards it with the stroke arguments.
    /// </summary>
    public static unsafe void DrawRoundedRectangle(this global::Windows.Win32.Graphics.Direct2D.ID2D1RenderTarget @this, in global::Windows.Win32.Graphics.Direct2D.D2D1_ROUNDED_RECT roundedRect, global::Windows.Win32.Graphics.Direct2D.ID2D1Brush brush, float strokeWidth, [global::System.Runtime.InteropServices.Optional] global::Windows.Win32.Graphics.Direct2D.ID2D1StrokeStyle strokeStyle)
    {
        fixed (global::Windows.Win32.Graphics.Direct2D.D2D1_ROUNDED_RECT* roundedRect_1 = &roundedRect)
        {
            @this.DrawRoundedRectangle(roundedRect_1, brush, strokeWidth, strokeStyle);
        }
    }

    /// <summary>
    /// Pins the rounded-rectangle struct and forwards it with the brush only.
    /// </summary>
    public static unsafe void FillRoundedRectangle(this global::Windows.Win32.Graphics.Direct2D.ID2D1RenderTarget @this, in global::Windows.Win32.Graphics.Direct2D.D2D1_ROUNDED_RECT roundedRect, global::Windows.Win32.Graphics.Direct2D.ID2D1Brush brush)
    {
        fixed (global::Windows.Win32.Graphics.Direct2D.D2D1_ROUNDED_RECT* roundedRect_1 = &roundedRect)
        {
            @this.FillRoundedRectangle(roundedRect_1, brush);
        }
    }

    /// <summary>
    /// Pins the ellipse struct and forwards it with the stroke arguments.
    /// </summary>
    public static unsafe void DrawEllipse(this global::Windows.Win32.Graphics.Direct2D.ID2D1RenderTarget @this, in global::Windows.Win32.Graphics.Direct2D.D2D1_ELLIPSE ellipse, global::Windows.Win32.Graphics.Direct2D.ID2D1Brush brush, float strokeWidth, [global::System.Runtime.InteropServices.Optional] global::Windows.Win32.Graphics.Direct2D.ID2D1StrokeStyle strokeStyle)
    {
        fixed (global::Windows.Win32.Graphics.Direct2D.D2D1_ELLIPSE* ellipse_1 = &ellipse)
        {
            @this.DrawEllipse(ellipse_1, brush, strokeWidth, strokeStyle);
        }
    }

    /// <summary>
    /// Pins the ellipse struct and forwards it with the brush only.
    /// </summary>
    public static unsafe void FillEllipse(this global::Windows.Win32.Graphics.Direct2D.ID2D1RenderTarget @this, in global::Windows.Win32.Graphics.Direct2D.D2D1_ELLIPSE ellipse, global::Windows.Win32.Graphics.Direct2D.ID2D1Brush brush)
    {
        fixed (global::Windows.Win32.Graphics.Direct2D.D2D1_ELLIPSE* ellipse_1 = &ellipse)
        {
            @this.FillEllipse(ellipse_1, brush);
        }
    }

    /// <summary>
    /// The rectangle and the string are both pinned, and the char pointer is cast to PCWSTR. The
    /// length argument is independent of the string and is passed exactly as given. A null string
    /// pins to a null pointer.
    /// </summary>
    public static unsafe void DrawText(this global::Windows.Win32.Graphics.Direct2D.ID2D1RenderTarget @this, string @string, uint stringLength, global::Windows.Win32.Graphics.DirectWrite.IDWriteTextFormat textFormat, in global::Windows.Win32.Graphics.Direct2D.Common.D2D_RECT_F layoutRect, global::Windows.Win32.Graphics.Direct2D.ID2D1Brush defaultFillBrush, global::Windows.Win32.Graphics.Direct2D.D2D1_DRAW_TEXT_OPTIONS options, global::Windows.Win32.Graphics.DirectWrite.DWRITE_MEASURING_MODE measuringMode)
    {
        fixed (global::Windows.Win32.Graphics.Direct2D.Common.D2D_RECT_F* layoutRect_1 = &layoutRect)
        fixed (char* _string = @string)
        {
            @this.DrawText((global::Windows.Win32.Foundation.PCWSTR)_string, stringLength, textFormat, layoutRect_1, defaultFillBrush, options, measuringMode);
        }
    }

    /// <summary>
    /// The in matrix is pinned so the callee reads it at a fixed address.
    /// </summary>
    public static unsafe void SetTransform(this global::Windows.Win32.Graphics.Direct2D.ID2D1RenderTarget @this, in global::Windows.Win32.Graphics.Direct2D.Common.D2D_MATRIX_3X2_F transform)
    {
        fixed (global::Windows.Win32.Graphics.Direct2D.Common.D2D_MATRIX_3X2_F* transform_1 = &transform)
        {
            @this.SetTransform(transform_1);
        }
    }

    /// <summary>
    /// The out matrix is filled in directly through its pinned address.
    /// </summary>
    public static unsafe void GetTransform(this global::Windows.Win32.Graphics.Direct2D.ID2D1RenderTarget @this, out global::Windows.Win32.Graphics.Direct2D.Common.D2D_MATRIX_3X2_F transform)
    {
        fixed (global::Windows.Win32.Graphics.Direct2D.Common.D2D_MATRIX_3X2_F* transform_1 = &transform)
        {
            @this.GetTransform(transform_1);
        }
    }

    /// <summary>
    /// Both out tags are pinned and filled in through their addresses by the callee.
    /// </summary>
    public static unsafe void GetTags(this global::Windows.Win32.Graphics.Direct2D.ID2D1RenderTarget @this, out ulong tag1, out ulong tag2)
    {
        fixed (ulong* tag2_1 = &tag2)
        fixed (ulong* tag1_1 = &tag1)
        {
            @this.GetTags(tag1_1, tag2_1);
        }
    }

    /// <summary>
    /// Calls GetTags with null for both tags.
    /// </summary>
    public static unsafe void GetTags(this global::Windows.Win32.Graphics.Direct2D.ID2D1RenderTarget @this)
    {
        @this.GetTags(null, null);
    }

    /// <summary>
    /// Same tag pinning as GetTags, this time forwarded to Flush.
    /// </summary>
    public static unsafe void Flush(this global::Windows.Win32.Graphics.Direct2D.ID2D1RenderTarget @this, out ulong tag1, out ulong tag2)
    {
        fixed (ulong* tag2_1 = &tag2)
        fixed (ulong* tag1_1 = &tag1)
        {
            @this.Flush(tag1_1, tag2_1);
        }
    }

    /// <summary>
    /// Calls Flush with null for both tags.
    /// </summary>
    public static unsafe void Flush(this global::Windows.Win32.Graphics.Direct2D.ID2D1RenderTarget @this)
    {
        @this.Flush(null, null);
    }

    /// <summary>
    /// Pins the clip rectangle and forwards it with the antialias mode.
    /// </summary>
    public static unsafe void PushAxisAlignedClip(this global::Windows.Win32.Graphics.Direct2D.ID2D1RenderTarget @this, in global::Windows.Win32.Graphics.Direct2D.Common.D2D_RECT_F clipRect, global::Windows.Win32.Graphics.Direct2D.D2D1_ANTIALIAS_MODE antialiasMode)
    {
        fixed (global::Windows.Win32.Graphics.Direct2D.Common.D2D_RECT_F* clipRect_1 = &clipRect)
        {
            @this.PushAxisAlignedClip(clipRect_1, antialiasMode);
        }
    }

    /// <summary>
    /// Returns the HRESULT from EndDraw so the caller can act on it; the tags are written through
    /// their pinned addresses.
    /// </summary>
    public static unsafe global::Windows.Win32.Foundation.HRESULT EndDraw(this global::Windows.Win32.Graphics.Direct2D.ID2D1RenderTarget @this, out ulong tag1, out ulong tag2)
    {
        fixed (ulong* tag2_1 = &tag2)
        fixed (ulong* tag1_1 = &tag1)
        {
            return @this.EndDraw(tag1_1, tag2_1);
        }
    }

    /// <summary>
    /// Calls EndDraw with null for both tags and returns its HRESULT.
    /// </summary>
    public static unsafe global::Windows.Win32.Foundation.HRESULT EndDraw(this global::Windows.Win32.Graphics.Direct2D.ID2D1RenderTarget @this)
    {
        return @this.EndDraw(null, null);
    }

    /// <summary>
    /// Pins the properties struct and returns the BOOL from the interface unchanged.
    /// </summary>
    public static unsafe global::Windows.Win32.Foundation.BOOL IsSupported(this global::Windows.Win32.Graphics.Direct2D.ID2D1RenderTarget @this, in global::Windows.Win32.Graphics.Direct2D.D2D1_RENDER_TARGET_PROPERTIES renderTargetProperties)
    {
        fixed (global::Windows.Win32.Graphics.Direct2D.D2D1_RENDER_TARGET_PROPERTIES* renderTargetProperties_1 = &renderTargetProperties)
        {
            return @this.IsSupported(renderTargetProperties_1);
        }
    }
}
