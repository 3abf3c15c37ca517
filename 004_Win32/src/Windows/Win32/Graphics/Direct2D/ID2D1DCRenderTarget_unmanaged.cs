using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using System.CodeDom.Compiler;
using Windows.Win32.Foundation;
using Windows.Win32.Graphics.Gdi;
using Windows.Win32.Graphics.DirectWrite;
using Windows.Win32.Graphics.Direct2D.Common;
using Win32 = Windows.Win32;

namespace Windows.Win32.Graphics.Direct2D;

[Guid("1C51BC64-DE61-46FD-9899-63A5D8F03950")]
[SupportedOSPlatform("windows6.1")]
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public unsafe partial struct ID2D1DCRenderTarget_unmanaged : IComIID
{
    private void** lpVtbl;

    public HRESULT QueryInterface<T>(out T ppvObject)
        where T : class
    {
        void* ppvObject2 = default(void*);
        try
        {
            global::System.Guid iID_Guid = typeof(T).GUID;
            HRESULT result = QueryInterface(&iID_Guid, &ppvObject2);
            ppvObject = global::System.Runtime.InteropServices.Marshalling.ComInterfaceMarshaller<T>.ConvertToManaged(ppvObject2);
            return result;
        }
        finally
        {
            global::System.Runtime.InteropServices.Marshalling.ComInterfaceMarshaller<T>.Free(ppvObject2);
        }
    }

    [OverloadResolutionPriority(1)]
    public void CreateBitmap(D2D_SIZE_U size, [Optional] void* srcData, uint pitch, in D2D1_BITMAP_PROPERTIES bitmapProperties, out ID2D1Bitmap_unmanaged* bitmap)
    {
        fixed (D2D1_BITMAP_PROPERTIES* bitmapProperties2 = &bitmapProperties)
        {
            CreateBitmap(size, srcData, pitch, bitmapProperties2, out bitmap);
        }
    }

    public void CreateGradientStopCollection(ReadOnlySpan<D2D1_GRADIENT_STOP> gradientStops, D2D1_GAMMA colorInterpolationGamma, D2D1_EXTEND_MODE extendMode, out ID2D1GradientStopCollection_unmanaged* gradientStopCollection)
    {
        fixed (D2D1_GRADIENT_STOP* gradientStops2 = &gradientStops.GetPinnableReference())
        {
            CreateGradientStopCollection(gradientStops2, (uint)gradientStops.Length, colorInterpolationGamma, extendMode, out gradientStopCollection);
        }
    }

    [OverloadResolutionPriority(1)]
    public void DrawRectangle(in D2D_RECT_F rect, ID2D1Brush_unmanaged* brush, float strokeWidth, [Optional] ID2D1StrokeStyle_unmanaged* strokeStyle)
    {
        fixed (D2D_RECT_F* rect2 = &rect)
        {
            DrawRectangle(rect2, brush, strokeWidth, strokeStyle);
        }
    }

    [OverloadResolutionPriority(1)]
    public void FillRectangle(in D2D_RECT_F rect, ID2D1Brush_unmanaged* brush)
    {
        fixed (D2D_RECT_F* rect2 = &rect)
        {
            FillRectangle(rect2, brush);
        }
    }

    [OverloadResolutionPriority(1)]
    public void DrawRoundedRectangle(in D2D1_ROUNDED_RECT roundedRect, ID2D1Brush_unmanaged* brush, float strokeWidth, [Optional] ID2D1StrokeStyle_unmanaged* strokeStyle)
    {
        fixed (D2D1_ROUNDED_RECT* roundedRect2 = &roundedRect)
        {
            DrawRoundedRectangle(roundedRect2, brush, strokeWidth, strokeStyle);
        }
    }

    [OverloadResolutionPriority(1)]
    public void FillRoundedRectangle(in D2D1_ROUNDED_RECT roundedRect, ID2D1Brush_unmanaged* brush)
    {
        fixed (D2D1_ROUNDED_RECT* roundedRect2 = &roundedRect)
        {
            FillRoundedRectangle(roundedRect2, brush);
        }
    }

    [OverloadResolutionPriority(1)]
    public void DrawEllipse(in D2D1_ELLIPSE ellipse, ID2D1Brush_unmanaged* brush, float strokeWidth, [Optional] ID2D1StrokeStyle_unmanaged* strokeStyle)
    {
        fixed (D2D1_ELLIPSE* ellipse2 = &ellipse)
        {
            DrawEllipse(ellipse2, brush, strokeWidth, strokeStyle);
        }
    }

    [OverloadResolutionPriority(1)]
    public void FillEllipse(in D2D1_ELLIPSE ellipse, ID2D1Brush_unmanaged* brush)
    {
        fixed (D2D1_ELLIPSE* ellipse2 = &ellipse)
        {
            FillEllipse(ellipse2, brush);
        }
    }

    [OverloadResolutionPriority(1)]
    public void DrawText(string @string, uint stringLength, IDWriteTextFormat_unmanaged* textFormat, in D2D_RECT_F layoutRect, ID2D1Brush_unmanaged* defaultFillBrush, D2D1_DRAW_TEXT_OPTIONS options, DWRITE_MEASURING_MODE measuringMode)
    {
        fixed (D2D_RECT_F* layoutRect2 = &layoutRect)
        {
            fixed (char* @string2 = @string)
            {
                DrawText((PCWSTR)@string2, stringLength, textFormat, layoutRect2, defaultFillBrush, options, measuringMode);
            }
        }
    }

    [OverloadResolutionPriority(1)]
    public void SetTransform(in D2D_MATRIX_3X2_F transform)
    {
        fixed (D2D_MATRIX_3X2_F* transform2 = &transform)
        {
            SetTransform(transform2);
        }
    }

    [OverloadResolutionPriority(1)]
    public void GetTransform(out D2D_MATRIX_3X2_F transform)
    {
        fixed (D2D_MATRIX_3X2_F* transform2 = &transform)
        {
            GetTransform(transform2);
        }
    }

    [OverloadResolutionPriority(1)]
    public void GetTags(out ulong tag1, out ulong tag2)
    {
        fixed (ulong* tag3 = &tag1)
        {
            fixed (ulong* tag4 = &tag2)
            {
                GetTags(tag3, tag4);
            }
        }
    }

    public void GetTags()
    {
        GetTags((ulong*)0, (ulong*)0);
    }

    [OverloadResolutionPriority(1)]
    public void Flush(out ulong tag1, out ulong tag2)
    {
        fixed (ulong* tag3 = &tag1)
        {
            fixed (ulong* tag4 = &tag2)
            {
                Flush(tag3, tag4);
            }
        }
    }

    public void Flush()
    {
        Flush((ulong*)0, (ulong*)0);
    }

    [OverloadResolutionPriority(1)]
    public void PushAxisAlignedClip(in D2D_RECT_F clipRect, D2D1_ANTIALIAS_MODE antialiasMode)
    {
        fixed (D2D_RECT_F* clipRect2 = &clipRect)
        {
            PushAxisAlignedClip(clipRect2, antialiasMode);
        }
    }

    [OverloadResolutionPriority(1)]
    public HRESULT EndDraw(out ulong tag1, out ulong tag2)
    {
        fixed (ulong* tag3 = &tag1)
        {
            fixed (ulong* tag4 = &tag2)
            {
                return EndDraw(tag3, tag4);
            }
        }
    }

    public HRESULT EndDraw()
    {
        return EndDraw((ulong*)0, (ulong*)0);
    }

    [OverloadResolutionPriority(1)]
    public BOOL IsSupported(in D2D1_RENDER_TARGET_PROPERTIES renderTargetProperties)
    {
        fixed (D2D1_RENDER_TARGET_PROPERTIES* renderTargetProperties2 = &renderTargetProperties)
        {
            return IsSupported(renderTargetProperties2);
        }
    }

    [OverloadResolutionPriority(1)]
    public void BindDC(HDC hDC, in RECT pSubRect)
    {
        fixed (RECT* pSubRect2 = &pSubRect)
        {
            BindDC(hDC, pSubRect2);
        }
    }

    public static readonly global::System.Guid IID_Guid = new global::System.Guid(0x1C51BC64u, 0xDE61, 0x46FD, 0x98, 0x99, 0x63, 0xA5, 0xD8, 0xF0, 0x39, 0x50);
}
