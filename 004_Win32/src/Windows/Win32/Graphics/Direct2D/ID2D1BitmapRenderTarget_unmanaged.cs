using System;
using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using Windows.Win32.Foundation;
using Windows.Win32.Graphics.Direct2D.Common;
using Windows.Win32.Graphics.DirectWrite;

namespace Windows.Win32.Graphics.Direct2D;

[Guid("2CD90695-12E2-11DC-9FED-001143A055F9")]
[SupportedOSPlatform("windows6.1")]
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public unsafe partial struct ID2D1BitmapRenderTarget_unmanaged : IComIID
{
    private void** lpVtbl;

    public HRESULT QueryInterface<T>( out T ppvObject )
        where T : class
    {
        void* ptr = null;
        try
        {
            var guid = typeof( T ).GUID;
            HRESULT result = QueryInterface( &guid, &ptr );
            ppvObject = global::System.Runtime.InteropServices.Marshalling.ComInterfaceMarshaller<T>.ConvertToManaged( ptr );
            return result;
        }
        finally
        {
            global::System.Runtime.InteropServices.Marshalling.ComInterfaceMarshaller<T>.Free( ptr );
        }
    }

    [OverloadResolutionPriority(1)]
    public void CreateBitmap( D2D_SIZE_U size, [Optional] void* srcData, uint pitch, in D2D1_BITMAP_PROPERTIES bitmapProperties, out ID2D1Bitmap_unmanaged* bitmap)
    {
        fixed (D2D1_BITMAP_PROPERTIES* bitmapProperties_ = &bitmapProperties)
        {
            CreateBitmap( size, srcData, pitch, bitmapProperties_, out bitmap );
        }
    }

    public void CreateGradientStopCollection( ReadOnlySpan<D2D1_GRADIENT_STOP> gradientStops, D2D1_GAMMA colorInterpolationGamma, D2D1_EXTEND_MODE extendMode, out ID2D1GradientStopCollection_unmanaged* gradientStopCollection)
    {
        fixed (D2D1_GRADIENT_STOP* gradientStops_ = &( gradientStops.GetPinnableReference() ))
        {
            CreateGradientStopCollection( gradientStops_, (uint)gradientStops.Length, colorInterpolationGamma, extendMode, out gradientStopCollection );
        }
    }

    [OverloadResolutionPriority(1)]
    public void DrawRectangle( in D2D_RECT_F rect, ID2D1Brush_unmanaged* brush, float strokeWidth, [Optional] ID2D1StrokeStyle_unmanaged* strokeStyle)
    {
        fixed (D2D_RECT_F* rect_ = &rect)
        {
            DrawRectangle( rect_, brush, strokeWidth, strokeStyle );
        }
    }

    [OverloadResolutionPriority(1)]
    public void FillRectangle( in D2D_RECT_F rect, ID2D1Brush_unmanaged* brush )
    {
        fixed (D2D_RECT_F* rect_ = &rect)
        {
            FillRectangle( rect_, brush );
        }
    }

    [OverloadResolutionPriority(1)]
    public void DrawRoundedRectangle( in D2D1_ROUNDED_RECT roundedRect, ID2D1Brush_unmanaged* brush, float strokeWidth, [Optional] ID2D1StrokeStyle_unmanaged* strokeStyle)
    {
        fixed (D2D1_ROUNDED_RECT* roundedRect_ = &roundedRect)
        {
            DrawRoundedRectangle( roundedRect_, brush, strokeWidth, strokeStyle );
        }
    }

    [OverloadResolutionPriority(1)]
    public void FillRoundedRectangle( in D2D1_ROUNDED_RECT roundedRect, ID2D1Brush_unmanaged* brush )
    {
        fixed (D2D1_ROUNDED_RECT* roundedRect_ = &roundedRect)
        {
            FillRoundedRectangle( roundedRect_, brush );
        }
    }

    [OverloadResolutionPriority(1)]
    public void DrawEllipse( in D2D1_ELLIPSE ellipse, ID2D1Brush_unmanaged* brush, float strokeWidth, [Optional] ID2D1StrokeStyle_unmanaged* strokeStyle)
    {
        fixed (D2D1_ELLIPSE* ellipse_ = &ellipse)
        {
            DrawEllipse( ellipse_, brush, strokeWidth, strokeStyle );
        }
    }

    [OverloadResolutionPriority(1)]
    public void FillEllipse( in D2D1_ELLIPSE ellipse, ID2D1Brush_unmanaged* brush )
    {
        fixed (D2D1_ELLIPSE* ellipse_ = &ellipse)
        {
            FillEllipse( ellipse_, brush );
        }
    }

    [OverloadResolutionPriority(1)]
    public void DrawText( string @string, uint stringLength, IDWriteTextFormat_unmanaged* textFormat, in D2D_RECT_F layoutRect, ID2D1Brush_unmanaged* defaultFillBrush, D2D1_DRAW_TEXT_OPTIONS options, DWRITE_MEASURING_MODE measuringMode)
    {
        fixed (D2D_RECT_F* layoutRect_ = &layoutRect)
        fixed (char* string_ = @string)
        {
            DrawText( (PCWSTR)string_, stringLength, textFormat, layoutRect_, defaultFillBrush, options, measuringMode );
        }
    }

    [OverloadResolutionPriority(1)]
    public void SetTransform( in D2D_MATRIX_3X2_F transform)
    {
        fixed (D2D_MATRIX_3X2_F* transform_ = &transform)
        {
            SetTransform( transform_ );
        }
    }

    [OverloadResolutionPriority(1)]
    public void GetTransform( out D2D_MATRIX_3X2_F transform )
    {
        fixed (D2D_MATRIX_3X2_F* transform_ = &transform)
        {
            GetTransform( transform_ );
        }
    }

    [OverloadResolutionPriority(1)]
    public void GetTags( out ulong tag1, out ulong tag2 )
    {
        fixed (ulong* tag1_ = &tag1)
        fixed (ulong* tag2_ = &tag2)
        {
            GetTags( tag1_, tag2_ );
        }
    }

    public void GetTags()
    {
        GetTags( null, null );
    }

    [OverloadResolutionPriority(1)]
    public void Flush( out ulong tag1, out ulong tag2 )
    {
        fixed (ulong* tag1_ = &tag1)
        fixed (ulong* tag2_ = &tag2)
        {
            Flush( tag1_, tag2_ );
        }
    }

    public void Flush()
    {
        Flush( null, null );
    }

    [OverloadResolutionPriority(1)]
    public void PushAxisAlignedClip( in D2D_RECT_F clipRect, D2D1_ANTIALIAS_MODE antialiasMode )
    {
        fixed (D2D_RECT_F* clipRect_ = &clipRect)
        {
            PushAxisAlignedClip( clipRect_, antialiasMode );
        }
    }

    [OverloadResolutionPriority(1)]
    public HRESULT EndDraw( out ulong tag1, out ulong tag2 )
    {
        fixed (ulong* tag1_ = &tag1)
        fixed (ulong* tag2_ = &tag2)
        {
            return EndDraw( tag1_, tag2_ );
        }
    }

    public HRESULT EndDraw()
    {
        return EndDraw( null, null );
    }

    [OverloadResolutionPriority(1)]
    public BOOL IsSupported( in D2D1_RENDER_TARGET_PROPERTIES renderTargetProperties )
    {
        fixed (D2D1_RENDER_TARGET_PROPERTIES* renderTargetProperties_ = &renderTargetProperties)
        {
            return IsSupported( renderTargetProperties_ );
        }
    }

    public static readonly Guid IID_Guid = new Guid( 0x2CD90695, (short)0x12E2, (short)0x11DC, 0x9F, 0xED, 0x00, 0x11, 0x43, 0xA0, 0x55, 0xF9 );

}
