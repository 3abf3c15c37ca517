using System;
using System.Buffers;
using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Windows.Win32.Foundation;
using Windows.Win32.Graphics.Direct2D.Common;

namespace Windows.Win32;

[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public static class Graphics_Direct2D_ID2D1BitmapRenderTarget_Extensions
{
    public static unsafe void CreateBitmap(this Windows.Win32.Graphics.Direct2D.ID2D1BitmapRenderTarget @this, Windows.Win32.Graphics.Direct2D.Common.D2D_SIZE_U size, [Optional] void* srcData, uint pitch, in Windows.Win32.Graphics.Direct2D.D2D1_BITMAP_PROPERTIES bitmapProperties, out Windows.Win32.Graphics.Direct2D.ID2D1Bitmap bitmap)
    {
        fixed (global::Windows.Win32.Graphics.Direct2D.D2D1_BITMAP_PROPERTIES* pBitmapProperties = &bitmapProperties)
            @this.CreateBitmap(size, srcData, pitch, pBitmapProperties, out bitmap);
    }

    [OverloadResolutionPriority(1)]
    public static unsafe void CreateGradientStopCollection(this Windows.Win32.Graphics.Direct2D.ID2D1BitmapRenderTarget @this, ReadOnlySpan<Windows.Win32.Graphics.Direct2D.Common.D2D1_GRADIENT_STOP> gradientStops, Windows.Win32.Graphics.Direct2D.D2D1_GAMMA colorInterpolationGamma, Windows.Win32.Graphics.Direct2D.D2D1_EXTEND_MODE extendMode, out Windows.Win32.Graphics.Direct2D.ID2D1GradientStopCollection gradientStopCollection)
    {
        fixed (global::Windows.Win32.Graphics.Direct2D.Common.D2D1_GRADIENT_STOP* pGradientStops = &gradientStops.GetPinnableReference())
            @this.CreateGradientStopCollection(pGradientStops, (uint)gradientStops.Length, colorInterpolationGamma, extendMode, out gradientStopCollection);
    }

    public static unsafe void DrawRectangle(this Windows.Win32.Graphics.Direct2D.ID2D1BitmapRenderTarget @this, in Windows.Win32.Graphics.Direct2D.Common.D2D_RECT_F rect, Windows.Win32.Graphics.Direct2D.ID2D1Brush brush, float strokeWidth, [Optional] Windows.Win32.Graphics.Direct2D.ID2D1StrokeStyle strokeStyle)
    {
        fixed (global::Windows.Win32.Graphics.Direct2D.Common.D2D_RECT_F* pRect = &rect)
            @this.DrawRectangle(pRect, brush, strokeWidth, strokeStyle);
    }

    public static unsafe void FillRectangle(this Windows.Win32.Graphics.Direct2D.ID2D1BitmapRenderTarget @this, in Windows.Win32.Graphics.Direct2D.Common.D2D_RECT_F rect, Windows.Win32.Graphics.Direct2D.ID2D1Brush brush)
    {
        fixed (global::Windows.Win32.Graphics.Direct2D.Common.D2D_RECT_F* pRect = &rect)
            @this.FillRectangle(pRect, brush);
    }

    public static unsafe void DrawRoundedRectangle(this Windows.Win32.Graphics.Direct2D.ID2D1BitmapRenderTarget @this, in Windows.Win32.Graphics.Direct2D.D2D1_ROUNDED_RECT roundedRect, Windows.Win32.Graphics.Direct2D.ID2D1Brush brush, float strokeWidth, [Optional] Windows.Win32.Graphics.Direct2D.ID2D1StrokeStyle strokeStyle)
    {
        fixed (global::Windows.Win32.Graphics.Direct2D.D2D1_ROUNDED_RECT* pRoundedRect = &roundedRect)
            @this.DrawRoundedRectangle(pRoundedRect, brush, strokeWidth, strokeStyle);
    }

    public static unsafe void FillRoundedRectangle(this Windows.Win32.Graphics.Direct2D.ID2D1BitmapRenderTarget @this, in Windows.Win32.Graphics.Direct2D.D2D1_ROUNDED_RECT roundedRect, Windows.Win32.Graphics.Direct2D.ID2D1Brush brush)
    {
        fixed (global::Windows.Win32.Graphics.Direct2D.D2D1_ROUNDED_RECT* pRoundedRect = &roundedRect)
            @this.FillRoundedRectangle(pRoundedRect, brush);
    }

    public static unsafe void DrawEllipse(this Windows.Win32.Graphics.Direct2D.ID2D1BitmapRenderTarget @this, in Windows.Win32.Graphics.Direct2D.D2D1_ELLIPSE ellipse, Windows.Win32.Graphics.Direct2D.ID2D1Brush brush, float strokeWidth, [Optional] Windows.Win32.Graphics.Direct2D.ID2D1StrokeStyle strokeStyle)
    {
        fixed (global::Windows.Win32.Graphics.Direct2D.D2D1_ELLIPSE* pEllipse = &ellipse)
            @this.DrawEllipse(pEllipse, brush, strokeWidth, strokeStyle);
    }

    public static unsafe void FillEllipse(this Windows.Win32.Graphics.Direct2D.ID2D1BitmapRenderTarget @this, in Windows.Win32.Graphics.Direct2D.D2D1_ELLIPSE ellipse, Windows.Win32.Graphics.Direct2D.ID2D1Brush brush)
    {
        fixed (global::Windows.Win32.Graphics.Direct2D.D2D1_ELLIPSE* pEllipse = &ellipse)
            @this.FillEllipse(pEllipse, brush);
    }

    public static unsafe void DrawText(this Windows.Win32.Graphics.Direct2D.ID2D1BitmapRenderTarget @this, string @string, uint stringLength, Windows.Win32.Graphics.DirectWrite.IDWriteTextFormat textFormat, in Windows.Win32.Graphics.Direct2D.Common.D2D_RECT_F layoutRect, Windows.Win32.Graphics.Direct2D.ID2D1Brush defaultFillBrush, Windows.Win32.Graphics.Direct2D.D2D1_DRAW_TEXT_OPTIONS options, Windows.Win32.Graphics.DirectWrite.DWRITE_MEASURING_MODE measuringMode)
    {
        fixed (global::Windows.Win32.Graphics.Direct2D.Common.D2D_RECT_F* pLayoutRect = &layoutRect)
        fixed (char* pString = @string)
            @this.DrawText((PCWSTR)pString, stringLength, textFormat, pLayoutRect, defaultFillBrush, options, measuringMode);
    }

    public static unsafe void SetTransform(this Windows.Win32.Graphics.Direct2D.ID2D1BitmapRenderTarget @this, in Windows.Win32.Graphics.Direct2D.Common.D2D_MATRIX_3X2_F transform)
    {
        fixed (global::Windows.Win32.Graphics.Direct2D.Common.D2D_MATRIX_3X2_F* pTransform = &transform)
            @this.SetTransform(pTransform);
    }

    public static unsafe void GetTransform(this Windows.Win32.Graphics.Direct2D.ID2D1BitmapRenderTarget @this, out Windows.Win32.Graphics.Direct2D.Common.D2D_MATRIX_3X2_F transform)
    {
        fixed (global::Windows.Win32.Graphics.Direct2D.Common.D2D_MATRIX_3X2_F* pTransform = &transform)
            @this.GetTransform(pTransform);
    }

    public static unsafe void GetTags(this Windows.Win32.Graphics.Direct2D.ID2D1BitmapRenderTarget @this, out ulong tag1, out ulong tag2)
    {
        fixed (ulong* pTag2 = &tag2)
        fixed (ulong* pTag1 = &tag1)
            @this.GetTags(pTag1, pTag2);
    }

    public static unsafe void GetTags(this Windows.Win32.Graphics.Direct2D.ID2D1BitmapRenderTarget @this)
    {
        @this.GetTags(null, null);
    }

    public static unsafe void Flush(this Windows.Win32.Graphics.Direct2D.ID2D1BitmapRenderTarget @this, out ulong tag1, out ulong tag2)
    {
        fixed (ulong* pTag2 = &tag2)
        fixed (ulong* pTag1 = &tag1)
            @this.Flush(pTag1, pTag2);
    }

    public static unsafe void Flush(this Windows.Win32.Graphics.Direct2D.ID2D1BitmapRenderTarget @this)
    {
        @this.Flush(null, null);
    }

    public static unsafe void PushAxisAlignedClip(this Windows.Win32.Graphics.Direct2D.ID2D1BitmapRenderTarget @this, in Windows.Win32.Graphics.Direct2D.Common.D2D_RECT_F clipRect, Windows.Win32.Graphics.Direct2D.D2D1_ANTIALIAS_MODE antialiasMode)
    {
        fixed (global::Windows.Win32.Graphics.Direct2D.Common.D2D_RECT_F* pClipRect = &clipRect)
            @this.PushAxisAlignedClip(pClipRect, antialiasMode);
    }

    public static unsafe HRESULT EndDraw(this Windows.Win32.Graphics.Direct2D.ID2D1BitmapRenderTarget @this, out ulong tag1, out ulong tag2)
    {
        fixed (ulong* pTag2 = &tag2)
        fixed (ulong* pTag1 = &tag1)
            return @this.EndDraw(pTag1, pTag2);
    }

    public static unsafe HRESULT EndDraw(this Windows.Win32.Graphics.Direct2D.ID2D1BitmapRenderTarget @this)
    {
        return @this.EndDraw(null, null);
    }

    public static unsafe Windows.Win32.Foundation.BOOL IsSupported(this Windows.Win32.Graphics.Direct2D.ID2D1BitmapRenderTarget @this, in Windows.Win32.Graphics.Direct2D.D2D1_RENDER_TARGET_PROPERTIES renderTargetProperties)
    {
        fixed (global::Windows.Win32.Graphics.Direct2D.D2D1_RENDER_TARGET_PROPERTIES* pRenderTargetProperties = &renderTargetProperties)
            return @this.IsSupported(pRenderTargetProperties);
    }
}
